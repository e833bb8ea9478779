using UnityEngine;

// parental gate: mentre e' attivo la mappa ignora i tocchi e GestureRecognizer legge gli swipe
public class ParentalGate : MonoBehaviour
{
    public bool ParentalGateOn;
}
