/// <summary>
/// Numbers the R, G, B, A channels 0 to 3, then hue, saturation and value.
/// </summary>
public enum ColorValues {
  R = 0, G, B, A, Hue, Saturation, Value
}
