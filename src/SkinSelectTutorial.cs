/*
 * On Continue, messages the linked level loader (if one is set) to go on with its tutorial, then
 * hides this object's Dialog.
 */
using UnityEngine;

public class SkinSelectTutorial : MonoBehaviour
{
    public GameObject LevelLoaderReference;

    public void BtnContinue_Clicked()
    {
        if (LevelLoaderReference != null)
            LevelLoaderReference.SendMessage("SkinSelectedContinueTutorial");
        GetComponent<Dialog>().HideAndCleanUp();
    }
}
