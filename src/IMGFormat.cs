/// <summary>
/// Image file formats offered as a choice: Targa or JPEG.
/// </summary>
public enum IMGFormat { Tga, Jpg };
