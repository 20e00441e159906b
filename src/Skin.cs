/*
 * Creates booster icons for a skin when first asked for them and caches each one in a dictionary.
 * The key combines the skin name, the booster and the icon type.
 */
using System.Collections.Generic;
using UnityEngine;

public enum SkinBoosterIconType { NORMAL }

public class Skin
{
    public string Name;
    private Dictionary<string, Sprite> icons = new Dictionary<string, Sprite>();

    public Skin(string name)
    {
        Name = name;
    }

    // No art exists: every icon is a blank placeholder sprite named after the booster.
    public Sprite GetBoosterIcon(BoosterName booster, SkinBoosterIconType type)
    {
        string key = Name + "_" + booster + "_" + type;
        Sprite sprite;
        // Unity reports a destroyed sprite as null, so a cached entry that was destroyed gets a
        // new sprite under the same key.
        if (!icons.TryGetValue(key, out sprite) || sprite == null)
        {
            sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            sprite.name = key;
            icons[key] = sprite;
        }
        return sprite;
    }
}
