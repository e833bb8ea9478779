using UnityEngine;

public class GranchioUtility : MonoBehaviour
{

    public PaperaController controller;
    void callback()
    {
        controller.UnlockTapAction();
    }

}
