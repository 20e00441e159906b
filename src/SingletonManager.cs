/*
 * A shared access point for UI components. Four of them live on this singleton's own object and
 * are added on first request, while Main and ThemeOrganizerHome are searched in the scene on every
 * read and may be null. SkinManager is taken from the scene when present, or else added here.
 */
using UnityEngine;

public class SingletonManager : MonoSingleton<SingletonManager>
{
    public BackButtonAction BackButtonAction { get { return Get<BackButtonAction>(); } }
    public GuiEventListener GuiEventListener { get { return Get<GuiEventListener>(); } }
    public SoundTrigger SoundTrigger { get { return Get<SoundTrigger>(); } }
    public CanvasManager CanvasManager { get { return Get<CanvasManager>(); } }

    public Main Main { get { return FindObjectOfType<Main>(); } }
    public ThemeOrganizerHome ThemeOrganizerHome { get { return FindObjectOfType<ThemeOrganizerHome>(); } }
    public SkinManager SkinManager
    {
        get
        {
            SkinManager skinManager = FindObjectOfType<SkinManager>();
            if (skinManager == null)
                skinManager = Get<SkinManager>();
            return skinManager;
        }
    }

    T Get<T>() where T : Component
    {
        T component = GetComponent<T>();
        if (component == null)
            component = gameObject.AddComponent<T>();
        return component;
    }
}
