// Opens the batch profile "Invoices" from this folder, changes a few settings and scans the
// sheets of feeder.txt into the open document. Run it from this folder: dotnet run
using System;
using TELDANEX.ScandAllPRO;

using (CScandAllApiCli profile = new CScandAllApiCli("Invoices"))
{
    Console.WriteLine($"Profile {profile.GetDescription()}: {profile.GetResolution()} dpi, folder {profile.GetFolderName()}");
    Console.WriteLine($"File format {profile.GetFileFormat()}, colour format {profile.GetColorFormat()}, JPEG quality {profile.GetJpegQuality()}");
    Console.WriteLine($"Filters: {string.Join(", ", profile.GetFilter())}");

    profile.SetFolderName("/srv/scans/archive");
    profile.SetFileFormat(1);
    profile.SetJpegQuality(95);
    Console.WriteLine($"Changed to folder {profile.GetFolderName()}, file format {profile.GetFileFormat()}, JPEG quality {profile.GetJpegQuality()}");

    int pages = profile.AddScan(IntPtr.Zero);
    Console.WriteLine($"Scanned {pages} pages, error code {profile.GetErrorCode()}");
}
