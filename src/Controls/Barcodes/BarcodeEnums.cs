/*
 * Settings of the barcode engines. The Win controls declare enums of the same names and numbers
 * and cast between the two by number.
 */
namespace Infragistics.Controls.Barcodes
{
    /// <summary>Whether the QR code writes an ECI header at its start.</summary>
    public enum HeaderDisplayMode
    {
        Hide,
        Show
    }

    /// <summary>The QR code mode that the data is written in; Undefined picks the most compact.</summary>
    public enum EncodingMode
    {
        Undefined,
        Numeric,
        Alphanumeric,
        Byte,
        Kanji
    }

    /// <summary>The QR code error correction levels L, M, Q and H.</summary>
    public enum QRCodeErrorCorrectionLevel
    {
        Low,
        Medium,
        Quartile,
        High
    }

    /// <summary>Where the QR code writes FNC1: not at all, first (GS1) or second (industry).</summary>
    public enum Fnc1Mode
    {
        None,
        Gs1,
        Industry
    }

    /// <summary>The QR code version (size); Undefined takes the smallest that holds the data.</summary>
    public enum SizeVersion
    {
        Undefined,
        Version1, Version2, Version3, Version4, Version5, Version6, Version7, Version8, Version9, Version10,
        Version11, Version12, Version13, Version14, Version15, Version16, Version17, Version18, Version19, Version20,
        Version21, Version22, Version23, Version24, Version25, Version26, Version27, Version28, Version29, Version30,
        Version31, Version32, Version33, Version34, Version35, Version36, Version37, Version38, Version39, Version40
    }

    /// <summary>The PDF417 compaction the data is written in; Unspecified picks one per run.</summary>
    public enum CompactionMode
    {
        Unspecified,
        Text,
        Byte,
        Numeric
    }

    /// <summary>The PDF417 error correction level; level n has 2^(n+1) check codewords.</summary>
    public enum Pdf417ErrorCorrectionLevel
    {
        Level0,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,
        Level7,
        Level8
    }

    /// <summary>The MaxiCode mode; Auto picks 2, 3 or 4 from the postal code.</summary>
    public enum ModeIndicator
    {
        Auto = 0,
        Mode2 = 2,
        Mode3,
        Mode4,
        Mode5,
        Mode6
    }
}
