// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
namespace PdfSharp
{
    public enum PageOrientation
    {
        Portrait,
        Landscape
    }
}
