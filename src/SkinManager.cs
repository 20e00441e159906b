/*
 * Creates a Skin named "classic" on first request and returns that same Skin on every later call.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour
{
    private Skin currentSkin;

    public Skin GetCurrentSkin()
    {
        if (currentSkin == null)
            currentSkin = new Skin("classic");
        return currentSkin;
    }
}
