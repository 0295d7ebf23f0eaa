/*
 * The QR code control's settings. Names and numbers match the engine's enums of the same names,
 * since UltraQRCodeBarcode casts between the two by number.
 */
namespace Infragistics.Win.DataVisualization
{
    public enum HeaderDisplayMode
    {
        Hide,
        Show
    }

    public enum EncodingMode
    {
        Undefined,
        Numeric,
        Alphanumeric,
        Byte,
        Kanji
    }

    public enum QRCodeErrorCorrectionLevel
    {
        Low,
        Medium,
        Quartile,
        High
    }

    public enum Fnc1Mode
    {
        None,
        Gs1,
        Industry
    }

    public enum SizeVersion
    {
        Undefined,
        Version1, Version2, Version3, Version4, Version5, Version6, Version7, Version8, Version9, Version10,
        Version11, Version12, Version13, Version14, Version15, Version16, Version17, Version18, Version19, Version20,
        Version21, Version22, Version23, Version24, Version25, Version26, Version27, Version28, Version29, Version30,
        Version31, Version32, Version33, Version34, Version35, Version36, Version37, Version38, Version39, Version40
    }
}
