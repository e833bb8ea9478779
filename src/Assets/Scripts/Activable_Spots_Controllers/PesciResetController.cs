/*
 * Relays callback to the linked PesciController's UnlockTapAction, reopening that spot for taps.
 */
using UnityEngine;

public class PesciResetController : MonoBehaviour
{

    public PesciController pesce;
    void callback()
    {
        pesce.UnlockTapAction();
    }

}
