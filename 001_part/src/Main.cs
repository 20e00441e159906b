using UnityEngine;

public class Main : MonoBehaviour
{
    public GameObject FingerGesturesScript;
}
