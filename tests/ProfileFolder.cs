using System;
using System.IO;
using System.Reflection;
using TELDANEX.ScandAllPRO;
using Xunit;

// The stand-ins keep process-wide state: the environment, the error globals and the document.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A profile store of its own for each test, with the engine's globals cleared.
/// </summary>
public abstract class ProfileFolder : IDisposable
{
    protected readonly string m_strFolder = Directory.CreateTempSubdirectory().FullName;

    protected ProfileFolder()
    {
        Environment.SetEnvironmentVariable("BATCH_PROFILE_DIR", m_strFolder);
        Native.g_bJam = false;
        Native.g_iErrorCode = 0;
        Native.g_document.Clear();
    }

    protected CScandAllApiCli Open(params string[] lines)
    {
        File.WriteAllLines(Path.Combine(m_strFolder, "Test.txt"), lines);
        return new CScandAllApiCli("Test");
    }

    protected void Feed(params string[] sheets)
    {
        File.WriteAllLines(Path.Combine(m_strFolder, "feeder.txt"), sheets);
    }

    /// <summary>
    /// The bean behind a profile, for the settings that have no getter.
    /// </summary>
    internal static unsafe CExtendBatchBean* Bean(CScandAllApiCli cli)
    {
        FieldInfo field = typeof(CScandAllApiCli).GetField("m_pBean", BindingFlags.NonPublic | BindingFlags.Instance);
        return (CExtendBatchBean*)Pointer.Unbox(field.GetValue(cli));
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("BATCH_PROFILE_DIR", null);
        Directory.Delete(m_strFolder, true);
    }
}
