/*
 * Exposes the most recently awoken instance through LevelManager and passes through parentalGate's
 * flag, so parentalGate must be set before isParentalGateOn is read.
 */
using UnityEngine;

// gestore della scena della Centrale (la mappa)
public class CentraleLevelManager : MonoBehaviour
{
    public static CentraleLevelManager LevelManager { get; private set; }

    public bool isShowingCard;
    public ParentalGate parentalGate;
    public CentraleCamera cameraCentrale;

    public bool isParentalGateOn
    {
        get { return parentalGate.ParentalGateOn; }
    }

    private void Awake()
    {
        LevelManager = this;
    }
}
