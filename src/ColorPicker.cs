using UnityEngine;

/// <summary>
/// The colour picker in the shop: its sliders set the colour by its RGBA or HSV parts.
/// </summary>
public class ColorPicker : MonoBehaviour
{
    private float m_R = 1;
    private float m_G = 1;
    private float m_B = 1;
    private float m_A = 1;

    private float m_Hue;
    private float m_Saturation;
    private float m_Value = 1;

    public bool FirstTime;  // Set when the item has just been bought

    public Color CurrentColor
    {
        get
        {
            return new Color(m_R, m_G, m_B, m_A);
        }
        set
        {
            m_R = value.r;
            m_G = value.g;
            m_B = value.b;
            m_A = value.a;
            Color.RGBToHSV(value, out m_Hue, out m_Saturation, out m_Value);
        }
    }

    /// <summary>
    /// Called by the sliders, sets one part of the colour.
    /// </summary>
    public void AssignColor(ColorValues type, float value)
    {
        switch (type)
        {
            case ColorValues.R:
                m_R = value;
                break;
            case ColorValues.G:
                m_G = value;
                break;
            case ColorValues.B:
                m_B = value;
                break;
            case ColorValues.A:
                m_A = value;
                return;
            case ColorValues.Hue:
                m_Hue = value;
                break;
            case ColorValues.Saturation:
                m_Saturation = value;
                break;
            case ColorValues.Value:
                m_Value = value;
                break;
        }

        if (type < ColorValues.Hue)  // Keep the HSV parts in step with the RGB ones and vice versa
        {
            Color.RGBToHSV(CurrentColor, out m_Hue, out m_Saturation, out m_Value);
        }
        else
        {
            Color rgb = Color.HSVToRGB(m_Hue, m_Saturation, m_Value);
            m_R = rgb.r;
            m_G = rgb.g;
            m_B = rgb.b;
        }
    }
}
