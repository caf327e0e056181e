using System.Runtime.InteropServices;

/// <summary>
/// Nothing reads its layout: ExceptionLinkDestruct only calls AfxTryCleanup. One pointer wide.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct AFX_EXCEPTION_LINK
{
}
