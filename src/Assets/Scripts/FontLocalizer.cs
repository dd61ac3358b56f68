/*
 * Picks the font and text materials to match the device language. One component in the scene holds
 * two fonts, DIMBO and MING_LIU, each with black and white outline materials, a black shadow
 * material and a smooth material. Static getters return the set for the language that Localizer
 * reports: Chinese, Japanese and Korean get MING_LIU, and every other language, listed or not,
 * gets DIMBO. In the editor the language is never checked and DIMBO is returned. Every getter
 * reads instance, so a FontLocalizer must have run Awake before any getter is called, or the call
 * throws NullReferenceException.
 */
using UnityEngine;

public class FontLocalizer : MonoBehaviour 
{
    public static FontLocalizer instance;

    public CCFont DIMBO;
    public CCFont MING_LIU;
    public Material DIMBO_OUTLINE_BLACK;
    public Material DIMBO_OUTLINE_WHITE;
    public Material DIMBO_SHADOW_BLACK;
    public Material DIMBO_SMOOTH;
    public Material MING_LIU_OUTLINE_BLACK;
    public Material MING_LIU_OUTLINE_WHITE;
    public Material MING_LIU_SHADOW_BLACK;
    public Material MING_LIU_SMOOTH;

    public FontLocalizer()
    {
    }

    void Awake()
    {
        // A later copy logs and returns without taking over instance, so the getters keep reading
        // the first copy's assets.
        if (FontLocalizer.instance)
        {
            print("Only one instance of the FontLocalizer script in a scene is allowed");
            return;
        }
        instance = this;
    }

    public static CCFont getFont()
    {
        // In the editor the switch is skipped entirely, so MING_LIU is reached only outside the
        // editor, in a built player.
        if (!Application.isEditor)
        {
            switch (Localizer.GetApplicationSystemLanguage())
            {
                //DIMBO FONT
                case SystemLanguage.Bulgarian:
                // These languages return the same font as the default branch, so listing them
                // changes nothing at runtime. A language moved to MING_LIU must be added to the
                // matching case group in all four getters, or its font and materials will
                // disagree.
                case SystemLanguage.English:
                case SystemLanguage.French:
                case SystemLanguage.German:
                case SystemLanguage.Italian:
                case SystemLanguage.Portuguese:
                case SystemLanguage.Russian:
                case SystemLanguage.Spanish:
                case SystemLanguage.Turkish:
                    return FontLocalizer.instance.DIMBO;
                //MING_LIU FONT
                case SystemLanguage.Chinese:
                // These are the only languages that select MING_LIU.
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                    return FontLocalizer.instance.MING_LIU;
                default:
                    return FontLocalizer.instance.DIMBO;
            }
        }
        return FontLocalizer.instance.DIMBO;
    }

    public static Material getOutline(FontOutlineColor outlineColor)
    {
        // Two lookups happen here: the language picks the font family, and outlineColor picks
        // black or white within it. For example, Japanese with White gives MING_LIU_OUTLINE_WHITE
        // and German with White gives DIMBO_OUTLINE_WHITE, while Japanese with White in the editor
        // gives DIMBO_OUTLINE_WHITE.
        if (!Application.isEditor)
        {
            switch (Localizer.GetApplicationSystemLanguage())
            {
                //DIMBO FONT
                case SystemLanguage.Bulgarian:
                case SystemLanguage.English:
                case SystemLanguage.French:
                case SystemLanguage.German:
                case SystemLanguage.Italian:
                case SystemLanguage.Portuguese:
                case SystemLanguage.Russian:
                case SystemLanguage.Spanish:
                case SystemLanguage.Turkish:
                    {
                        switch (outlineColor)
                        {
                            case FontOutlineColor.Black:
                                return FontLocalizer.instance.DIMBO_OUTLINE_BLACK;
                            case FontOutlineColor.White:
                                return FontLocalizer.instance.DIMBO_OUTLINE_WHITE; 
                            // Any outline value other than Black or White falls back to the black
                            // material, here and in every branch below.
                            default: 
                                return FontLocalizer.instance.DIMBO_OUTLINE_BLACK;
                        }
                    }
                //MING_LIU FONT
                case SystemLanguage.Chinese:
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                    {
                        switch (outlineColor)
                        {
                            case FontOutlineColor.Black:
                                return FontLocalizer.instance.MING_LIU_OUTLINE_BLACK;
                            case FontOutlineColor.White:
                                return FontLocalizer.instance.MING_LIU_OUTLINE_WHITE;
                            default: 
                                return FontLocalizer.instance.MING_LIU_OUTLINE_BLACK;
                        }
                    }
                // Languages outside both lists get the DIMBO outline, the same as the first group.
                default:
                    {
                        switch (outlineColor)
                        {
                            case FontOutlineColor.Black:
                                return FontLocalizer.instance.DIMBO_OUTLINE_BLACK;
                            case FontOutlineColor.White:
                                return FontLocalizer.instance.DIMBO_OUTLINE_WHITE; 
                            default: 
                                return FontLocalizer.instance.DIMBO_OUTLINE_BLACK;
                        }
                    }
            }
        }
        // Reached only in the editor, and it behaves like the DIMBO branch.
        switch (outlineColor)
        {
            case FontOutlineColor.Black:
                return FontLocalizer.instance.DIMBO_OUTLINE_BLACK;
            case FontOutlineColor.White:
                return FontLocalizer.instance.DIMBO_OUTLINE_WHITE; 
            default: 
                return FontLocalizer.instance.DIMBO_OUTLINE_BLACK;
        }
    }

    public static Material getShadow()
    {
        // Each font has only a black shadow material, so there is no colour argument and the
        // choice depends on the language alone.
        if (!Application.isEditor)
        {
            switch (Localizer.GetApplicationSystemLanguage())
            {
                //DIMBO FONT
                case SystemLanguage.Bulgarian:
                case SystemLanguage.English:
                case SystemLanguage.French:
                case SystemLanguage.German:
                case SystemLanguage.Italian:
                case SystemLanguage.Portuguese:
                case SystemLanguage.Russian:
                case SystemLanguage.Spanish:
                case SystemLanguage.Turkish:
                    return FontLocalizer.instance.DIMBO_SHADOW_BLACK;
                //MING_LIU FONT
                case SystemLanguage.Chinese:
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                    return FontLocalizer.instance.MING_LIU_SHADOW_BLACK;
                default:
                    return FontLocalizer.instance.DIMBO_SHADOW_BLACK;
            }
        }
        return FontLocalizer.instance.DIMBO_SHADOW_BLACK;
    }

    public static Material getSmooth()
    {
        // Uses the same language rule as getFont, so for a given language the smooth material
        // matches the font that getFont returns.
        if (!Application.isEditor)
        {
            switch (Localizer.GetApplicationSystemLanguage())
            {
                //DIMBO FONT
                case SystemLanguage.Bulgarian:
                case SystemLanguage.English:
                case SystemLanguage.French:
                case SystemLanguage.German:
                case SystemLanguage.Italian:
                case SystemLanguage.Portuguese:
                case SystemLanguage.Russian:
                case SystemLanguage.Spanish:
                case SystemLanguage.Turkish:
                    return FontLocalizer.instance.DIMBO_SMOOTH;
                //MING_LIU FONT
                case SystemLanguage.Chinese:
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                    return FontLocalizer.instance.MING_LIU_SMOOTH;
                default:
                    return FontLocalizer.instance.DIMBO_SMOOTH;
            }
        }
        return FontLocalizer.instance.DIMBO_SMOOTH;
    }
}
