/*
 * Checks the settings a scanning profile reads from its text file and the values its setters
 * store, each test in its own profile folder from ProfileFolder. Open writes the given lines to
 * Test.txt and opens the profile named Test from them, so every test starts fresh. Most tests set
 * a value and read it back through the matching getter. Where a setting has no getter, the test
 * reads the bean's fields through Bean. Several tests pass values through unit or code tables, so
 * the expected numbers are traced from the inputs.
 */
using System;
using System.IO;
using TELDANEX.ScandAllPRO;
using Xunit;

public class ProfileTests : ProfileFolder
{
    [Fact]
    public void OpenReadsTheProfileFileAndSkipsLinesNamingNoMember()
    {
        using CScandAllApiCli cli = Open("# comment", "", "batch_bean.resolution=300", "batch_bean.pixel_type=2",
            "folder_name= /scans/in ", "no_such_member=1", "batch_bean=5", "batch_bean.no_such=1", "no equals sign");
        // Only three of the nine lines set anything. The comment, the blank line, the unknown
        // names, the bare batch_bean and the line without '=' are passed over without an error,
        // and the description is the profile's name.
        Assert.Equal("Test", cli.GetDescription());
        Assert.Equal(300, cli.GetResolution());
        Assert.Equal(2, cli.GetPixelType());
        // The value keeps the spaces on both sides, so everything after the '=' is taken as it
        // stands.
        Assert.Equal(" /scans/in ", cli.GetFolderName());
    }

    [Fact]
    public void NameWithNoFileOpensAnEmptyProfile()
    {
        using CScandAllApiCli cli = new CScandAllApiCli("Missing");
        // A name with no file behind it is not an error: the profile starts from defaults, with an
        // empty string, 0, an empty filter list and temporary files switched on.
        Assert.Equal("Missing", cli.GetDescription());
        Assert.Equal("", cli.GetFolderName());
        Assert.Equal(0, cli.GetResolution());
        Assert.Empty(cli.GetFilter());
        Assert.True(cli.DoCreateTemporaryFile());
    }

    [Fact]
    public void RemoveDeletesTheProfileFile()
    {
        using CScandAllApiCli cli = Open("batch_bean.resolution=300");
        cli.Remove();
        // Remove deletes the profile's file from the folder that BATCH_PROFILE_DIR names.
        Assert.False(File.Exists(Path.Combine(m_strFolder, "Test.txt")));
    }

    [Fact]
    public void DisposeTwiceReleasesOnce()
    {
        CScandAllApiCli cli = Open("folder_name=/in");
        // The test passes when the second Dispose throws nothing.
        cli.Dispose();
        cli.Dispose();
    }

    [Fact]
    public unsafe void ScannerSettingsLookUpTheDriversPaperValues()
    {
        using CScandAllApiCli cli = Open();
        // These setters have no getters of their own, so the asserts read the bean's fields
        // through Bean.
        cli.SetType(3);
        cli.SetDoUseTwain(true);
        cli.SetPaperSize(2, true);
        // The second argument decides which value the same code stores: 1 with true, and 210297
        // with false.
        Assert.Equal(1, Bean(cli)->batch_bean.paper_size);
        cli.SetPaperSize(2, false);
        Assert.Equal(210297, Bean(cli)->batch_bean.paper_size);
        // Code 99 has no entry, so the bean keeps the value from the call before.
        cli.SetPaperSize(99, true);
        Assert.Equal(210297, Bean(cli)->batch_bean.paper_size);
        cli.SetPaperSupply(4, 1);
        cli.SetPaperSupply(0, 1);
        Assert.Equal(3, Bean(cli)->batch_bean.paper_supply);
        Assert.Equal(3, Bean(cli)->batch_bean.scan_type);
        Assert.True(cli.DoUseTwain());
    }

    [Fact]
    public unsafe void MainFileOutputIsSnapshotByGetCurrentFileInformation()
    {
        using CScandAllApiCli cli = Open();
        // Each setter here writes the main output. GetCurrentFileInformation then copies the
        // result into the public fields starting m_bOld, m_iOld and m_lOld, which the asserts read
        // afterwards.
        cli.SetDoSaveToFile(true);
        cli.SetFolderName("/out");
        cli.SetFileFormat(5);
        cli.SetColorFormat(3);
        cli.SetCompressionType(1, false);
        cli.SetDoOutputSimultaneously(true);
        cli.SetDoAutomaticDetection(true);
        cli.GetCurrentFileInformation();
        Assert.True(cli.DoSaveToFile());
        Assert.Equal("/out", cli.GetFolderName());
        Assert.Equal((5, 3, 1), (cli.GetFileFormat(), cli.GetColorFormat(), cli.GetCompressionType()));
        // The snapshot holds table values rather than the codes passed in; for example,
        // compression code 1 comes out as 4.
        Assert.Equal((1, 1, 35110, 0x2000000, 4), (cli.m_bOldMultiStream, cli.m_bOldColorDetect, cli.m_iOldFileTypeID, cli.m_lOldColorformat, cli.m_lOldCompression));
        // Format 5 also gives the bean's extension field the text pdf.
        Assert.Equal("pdf", new string(Native.GetString(&Bean(cli)->extract_file_name)));
        Assert.Equal((1, 1), (Bean(cli)->save_multi_page_onoff, Bean(cli)->data_color_format));
    }

    [Fact]
    public unsafe void SubFileOutputKeepsToItsOwnMembers()
    {
        using CScandAllApiCli cli = Open();
        cli.SetDoUseBatchFolder(true);
        cli.SetSubFolderName("/sub");
        cli.SetSubFileFormat(4);
        cli.SetSubColorFormat(8);
        cli.SetSubCompressionType(7, false);
        cli.SetSubFileName(true, new CNameSchemaCli { m_strStr2 = "sub" });
        cli.GetCurrentFileInformation();
        Assert.True(cli.DoUseBatchFolder());
        Assert.Equal("/sub", cli.GetSubFolderName());
        // The sub output has its own table values, and setting it leaves the main format,
        // compression, file name and naming rule at their defaults, as the last two asserts check.
        Assert.Equal((4, 8, 7), (cli.GetSubFileFormat(), cli.GetSubColorFormat(), cli.GetSubCompressionType()));
        Assert.Equal((35102, 0x7300000, 6), (cli.m_iOldSubFileTypeID, cli.m_lOldSubColorformat, cli.m_lOldSubCompression));
        Assert.True(cli.DoSubUseNameRule());
        Assert.Equal("sub", cli.GetSubFileName().m_strStr2);
        Assert.Equal("jpg", new string(Native.GetString(&Bean(cli)->extract_file_name_sub)));
        Assert.Equal((0, 0, 0), (cli.GetFileFormat(), cli.GetCompressionType(), (int)cli.GetFileName().m_nIdxStr1));
        Assert.False(cli.DoUseNameRule());
    }

    [Fact]
    public void NamingRuleComesBackMemberForMember()
    {
        using CScandAllApiCli cli = Open();
        // Every member gets a distinct value, so a member read back into the wrong place fails the
        // strict Equivalent check, which compares all public members both ways.
        CNameSchemaCli schema = new CNameSchemaCli {
            m_nIdxDocCounter = 0, m_nIdxSepFolder = 1, m_nIdxStr1 = 2, m_nIdxStr2 = 3, m_nIdxStr3 = 4, m_nIdxStr4 = 5,
            m_nIdxDateTime = 6, m_nIdxPageCounter = 7, m_nIdxSeparator = 8, m_nIdxRecognizeBarcode = 9, m_nIdxZoneOcr = 10,
            m_nIdxStreamCounter = 11, m_nIdxPageSide = 12, m_iDcStartingValue = 100, m_iDcMinDigit = 4,
            m_bDcStartingValueAutoUpdate = true, m_iPcStartingValue = 7, m_iPcMinDigit = 3, m_bPcStartingValueAutoUpdate = true,
            m_bPcLinkingImprinter = true, m_bPcStartingValueDigitsFix = true, m_nDtFormat = 2, m_nDtSeparator = 1,
            m_bDtAddTime = true, m_strStr1 = "a", m_strStr2 = "b", m_strStr3 = "c", m_strStr4 = "d", m_strFileName = "e" };
        cli.SetFileName(true, schema);
        Assert.True(cli.DoUseNameRule());
        Assert.Equivalent(schema, cli.GetFileName(), strict: true);
        // A null string is stored as the empty string, so it reads back as "" rather than null.
        cli.SetFileName(false, new CNameSchemaCli { m_strStr1 = null });
        Assert.False(cli.DoUseNameRule());
        Assert.Equal("", cli.GetFileName().m_strStr1);
    }

    [Fact]
    public void FileOutputTablesMapEveryCodeAndRefuseUnknownOnes()
    {
        using CScandAllApiCli cli = Open();
        // Codes 1 to 8 map both ways for file format and for colour format.
        for (short code = 1; code <= 8; code++)
        {
            cli.SetFileFormat(code);
            cli.SetColorFormat(code);
            Assert.Equal((code, code), (cli.GetFileFormat(), cli.GetColorFormat()));
        }
        // Code 9 is outside both tables, yet the two react differently: the file format keeps its
        // last value, 8, while the colour format falls back to 0.
        cli.SetFileFormat(9);
        cli.SetColorFormat(9);
        Assert.Equal((8, 0), (cli.GetFileFormat(), cli.GetColorFormat()));
        // Compression codes 1 to 10 round-trip, and 0 reads back as 0.
        for (short code = 1; code <= 10; code++)
        {
            cli.SetCompressionType(code, false);
            Assert.Equal(code, cli.GetCompressionType());
        }
        cli.SetCompressionType(0, false);
        Assert.Equal(0, cli.GetCompressionType());
    }

    [Fact]
    public void CompressionWithoutColourDecreaseDependsOnTheFileType()
    {
        using CScandAllApiCli cli = Open();
        // With true as the second argument, the code passed in is not always what comes back.
        // Under file format 2, code 0 gives 0 and code 3 gives 10; under file format 3, even code
        // 0 gives 10.
        cli.SetFileFormat(2);
        cli.SetCompressionType(0, true);
        Assert.Equal(0, cli.GetCompressionType());
        cli.SetCompressionType(3, true);
        Assert.Equal(10, cli.GetCompressionType());
        cli.SetFileFormat(3);
        cli.SetCompressionType(0, true);
        Assert.Equal(10, cli.GetCompressionType());
    }

    [Fact]
    public void JobSeparationSettingsComeBack()
    {
        using CScandAllApiCli cli = Open();
        // Types 0 to 5 round-trip, and 9, outside that range, reads back as 0.
        for (short type = 0; type <= 5; type++)
        {
            cli.SetJobSeparationType(type);
            Assert.Equal(type, cli.GetJobSeparationType());
        }
        cli.SetJobSeparationType(9);
        Assert.Equal(0, cli.GetJobSeparationType());
        cli.SetSeparationPageNumber(3);
        cli.SetDoRemovePatchCode(true);
        cli.SetDoRemovePatchCodeNextPage(true);
        cli.SetDoRemoveBarcode(true);
        cli.SetDoRemoveBarcodeNextPage(true);
        cli.SetDoRemoveJobSeparator(true);
        cli.SetDoRecognizeBarcode(true);
        cli.SetDoStopScanningJobSeparator(true);
        Assert.Equal(3, cli.GetSeparationPageNumber());
        Assert.True(cli.DoRemovePatchCode() && cli.DoRemovePatchCodeNextPage() && cli.DoRemoveBarcode()
            && cli.DoRemoveBarcodeNextPage() && cli.DoRemoveJobSeparator() && cli.DoRecognizeBarcode()
            && cli.DoStopScanningJobSeparator());
    }

    [Fact]
    public void BarcodeRangeIsStoredInInchesAndReadInTheRangeUnit()
    {
        using CScandAllApiCli cli = Open();
        // The numbers fit unit 1 as millimetres: 25.4, 50.8, 0 and 101.6 divided by 25.4 come back
        // as 1, 2, 0 and 4, because before any SetRangeUnit call the getters answer in inches.
        cli.SetJobSeparationBarcodeDetectRange(true, 300, 25.4, 50.8, 0, 101.6, 1, true, true, true, true, true, false, false);
        Assert.Equal((1.0, 2.0, 0.0, 4.0), (cli.GetJobSeparationBarcodeDetectRangeTop(), cli.GetJobSeparationBarcodeDetectRangeBottom(),
            cli.GetJobSeparationBarcodeDetectRangeLeft(), cli.GetJobSeparationBarcodeDetectRangeRight()));
        // The last six flags of the call set the barcode types, and the second call below reverses
        // them.
        Assert.True(cli.IsBarcodeTypeUpcEanJan() && cli.IsBarcodeTypeCode39() && cli.IsBarcodeTypeCodabar() && cli.IsBarcodeTypeITF());
        Assert.False(cli.IsBarcodeTypePDF417() || cli.IsBarcodeTypeQRCode());

        // In unit 2 the values are pixels at the given resolution, so 600 / 300 is stored as 2
        // inches. After SetRangeUnit(2), the getters multiply back to 600 and 150.
        cli.SetJobSeparationBarcodeDetectRange(true, 300, 600, 150, 0, 0, 2, false, false, false, false, false, true, true);
        Assert.Equal(2.0, cli.GetJobSeparationBarcodeDetectRangeTop());
        cli.SetRangeUnit(2);
        Assert.Equal((300, 600.0, 150.0), (cli.GetJobSeparationBarcodeResolution(), cli.GetJobSeparationBarcodeDetectRangeTop(),
            cli.GetJobSeparationBarcodeDetectRangeBottom()));
        Assert.True(cli.IsBarcodeTypePDF417() && cli.IsBarcodeTypeQRCode());
        Assert.False(cli.IsBarcodeTypeUpcEanJan() || cli.IsBarcodeTypeCode39() || cli.IsBarcodeTypeCodabar() || cli.IsBarcodeTypeITF());

        // With the range switched off and a negative resolution, the resolution reads back as 0
        // and the top as 0.0, yet the barcode type flags are still stored.
        cli.SetJobSeparationBarcodeDetectRange(false, -5, 1, 1, 1, 1, 0, false, true, false, false, false, false, false);
        Assert.Equal((0, 0.0), (cli.GetJobSeparationBarcodeResolution(), cli.GetJobSeparationBarcodeDetectRangeTop()));
        Assert.True(cli.IsBarcodeTypeCode39());
    }

    [Fact]
    public void BarcodeRangeInMillimetresNeedsReserve2AndASide()
    {
        using CScandAllApiCli cli = Open("reserve2=1800", "batch_bean.side=1");
        cli.SetJobSeparationBarcodeDetectRange(true, 300, 50.8, 0, 0, 0, 1, false, false, false, false, false, false, false);
        cli.SetRangeUnit(1);
        // The comparison is to nine decimal places because the value goes through a conversion to
        // inches and back.
        Assert.Equal(50.8, cli.GetJobSeparationBarcodeDetectRangeTop(), 9);
        using CScandAllApiCli plain = Open("reserve2=1799", "batch_bean.side=1");
        plain.SetJobSeparationBarcodeDetectRange(true, 300, 50.8, 0, 0, 0, 1, false, false, false, false, false, false, false);
        plain.SetRangeUnit(1);
        Assert.Equal(2.0, plain.GetJobSeparationBarcodeDetectRangeTop(), 9);
    }

    [Fact]
    public unsafe void ZoneOcrRectIsStoredInPixelsAndReadInTheRangeUnit()
    {
        using CScandAllApiCli cli = Open("multi_area_ocr_flag=1");
        cli.SetDoUseZoneOCR(true);
        // Millimetres become whole pixels at resolution 300. 30 mm is 30 * 300 / 25.4 = 354.33,
        // kept as 354, and 60 mm is 708.66, cut to 708 rather than rounded. Reading back in unit 1
        // therefore gives 354 * 25.4 / 300 rather than 30.
        cli.SetZoneOcrRect(5, 300, 30, 60, 1.5, 2, 1);
        cli.SetRangeUnit(1);
        Assert.True(cli.DoUseZoneOCR());
        Assert.Equal((5, 300, 1), (cli.GetZoneOcrLnaguage(), cli.GetZoneOcrResolution(), cli.GetRangeUnit()));
        Assert.Equal(354 * 25.4 / 300, cli.GetZoneOcrRectTop(), 9);
        Assert.Equal(708 * 25.4 / 300, cli.GetZoneOcrRectBottom(), 9);
        // Setting the zone clears the multi-area flag that the profile set to 1 and turns the zone
        // flag on.
        Assert.Equal((0, 1), (Bean(cli)->multi_area_ocr_flag, Bean(cli)->zone_ocr_roi_onoff));

        // In unit 0 the values are inches, so they come back unchanged when read in inches.
        cli.SetZoneOcrRect(5, 300, 0.5, 1, 1.5, 2, 0);
        cli.SetRangeUnit(0);
        Assert.Equal((1.5, 2.0), (cli.GetZoneOcrRectLeft(), cli.GetZoneOcrRectRight()));
        // With resolution 0, reading 12.9 pixels in inches gives 0.0. Reading in pixels shows the
        // fraction was dropped when storing: 12.9 became 12.
        cli.SetZoneOcrRect(5, 0, 12.9, 1, 1, 1, 2);
        Assert.Equal(0.0, cli.GetZoneOcrRectTop());
        cli.SetRangeUnit(2);
        Assert.Equal(12.0, cli.GetZoneOcrRectTop());
    }

    [Fact]
    public void LinkingAndMailSettingsComeBack()
    {
        using CScandAllApiCli cli = Open();
        // Types 1 to 5 round-trip and 0 gives 0. A profile holding ext_app=1 and ext_effect=5 also
        // reads back as 0.
        for (short type = 1; type <= 5; type++)
        {
            cli.SetLinkingType(type);
            Assert.Equal(type, cli.GetLinkingType());
        }
        cli.SetLinkingType(0);
        Assert.Equal(0, cli.GetLinkingType());
        using CScandAllApiCli unknownEffect = Open("ext_app=1", "ext_effect=5");
        Assert.Equal(0, unknownEffect.GetLinkingType());
        cli.SetDoDeleteScannedImageFilesAfterLinking(true);
        // SetMail turns the size check on and stores the limit, 2048 here.
        cli.SetMail(true, 2048);
        Assert.True(cli.DoDeleteScannedImageFilesAfterLinking() && cli.DoCheckMailSize());
        Assert.Equal(2048, cli.GetMailCheckOnSize());
    }

    [Fact]
    public void DestinationSettingsAreReadFromTheProfile()
    {
        using CScandAllApiCli cli = Open("ftp_host_name=files.local", "ftp_port_number=40000", "ftp_dest_folder=/in",
            "ftp_user=u", "ftp_password=p", "ftp_anonymous_onoff=1", "ftp_connect=2", "ftp_proxy=proxy.local",
            "ftp_donot_use_proxy=*.local", "ftp_change_time_onoff=1", "ftp_session_time=30", "ftp_transfer_time=60",
            "ftp_ow=1", "AppPath=/bin/viewer", "AppPara=-q", "apl_sps_host=h", "apl_sps_user=su", "apl_sps_password=sp",
            "apl_sps_site=site", "apl_sps_folder=docs", "apl_sps_checkin=1", "apl_sps_comment=c", "apl_sps_pubdoc=1",
            "apl_sps_title=t", "apl_sps_desc=d", "apl_sps_keys=k", "apl_sps_ow=1", "pdf_quality=4", "pdf_highcom_flag=1",
            "pdf_ocr=1", "pdf_language=9", "pdf_one_page=1", "pdf_password=1", "pdf_passwd_type=1", "pdf_passwd=secret",
            "output_application_flag=1", "output_application_filter_name=index.csv", "output_application_file_kind=2",
            "output_appilcation_flag=1", "output_zone_index=1", "output_apart=,");
        // The port is read as a short: 40000 is above 32767, so it comes back as 40000 - 65536 =
        // -25536.
        Assert.Equal(("files.local", (short)-25536, "/in", "u", "p"), (cli.GetFtpHostName(), cli.GetFtpPortNumber(),
            cli.GetFtpFolder(), cli.GetFtpUserName(), cli.GetFtpPassword()));
        Assert.Equal((2, "proxy.local", "*.local", 30, 60), (cli.GetFtpHowToConnect(), cli.GetFtpProxy(),
            cli.GetFtpAddressesDoNotUseProxy(), cli.GetFtpSessionTimeOut(), cli.GetFtpDataTransferTimeOut()));
        Assert.True(cli.DoFtpAnonymous() && cli.DoFtpSetUpTimeOut() && cli.DoFtpOverwrite());
        Assert.Equal(("/bin/viewer", "-q"), (cli.GetApplicationPath(), cli.GetApplicationParameter()));
        Assert.Equal(("h", "su", "sp", "site", "docs"), (cli.GetSPSHostName(), cli.GetSPSUserName(), cli.GetSPSPassword(),
            cli.GetSPSSiteName(), cli.GetSPSFolder()));
        Assert.Equal(("c", "t", "d", "k"), (cli.GetSPSComment(), cli.GetSPSTitle(), cli.GetSPSDescription(), cli.GetSPSKeywords()));
        Assert.True(cli.DoSPSCheckIn() && cli.DoSPSMakeDocumentPublic() && cli.DoSPSOverwrite());
        Assert.Equal((4, 9, "secret"), (cli.GetPDFImageQuality(), cli.GetPDFLanguage(), cli.GetPDFDocumentOpenPassword()));
        Assert.True(cli.DoPDFColorHighCompression() && cli.DoPDFConvertIntoSearchable() && cli.DoPDFConvertOnlyFirstPage()
            && cli.DoPDFAddDocumentOpenPassword() && cli.DoPDFUseFixedPassword());
        Assert.Equal(("index.csv", 2, ","), (cli.GetIndexingInfoFileName(), cli.GetIndexingInfoFileType(), cli.GetColumnDelimiter()));
        // Both output_application_flag and output_appilcation_flag appear in the profile.
        // output_zone_index=1 makes DoOutputIndexInfoEachDocument true, while 2, in the second
        // profile, makes it false.
        Assert.True(cli.DoOutputIndexInfo() && cli.DoIndexingInfoOverwrite() && cli.DoOutputIndexInfoEachDocument());
        using CScandAllApiCli two = Open("output_zone_index=2");
        Assert.False(two.DoOutputIndexInfoEachDocument());
    }

    [Fact]
    public void PrintSettingsComeBack()
    {
        using CScandAllApiCli cli = Open();
        cli.SetPrint(true, true, 3, true);
        Assert.True(cli.DoPrintHeaderPageNumber() && cli.DoPrintHeaderDate() && cli.DoPrintCenter());
        Assert.Equal(3, cli.GetPrintPageFormatType());
    }

    [Fact]
    public void FilterListKeepsKnownPluginsInOrder()
    {
        using CScandAllApiCli cli = Open("batch_bean.separator=;",
            "fileter_exec_name=UpsideDown;;Frame;Sharpen;Correction;LeftRight;invert;Invert;");
        // The separator comes from batch_bean.separator. The empty entry and the trailing ';' add
        // nothing, and five codes come back for the seven names, in the order the kept names
        // appear.
        Assert.Equal(new short[] { 4, 1, 0, 3, 2 }, cli.GetFilter());
    }

    [Fact]
    public unsafe void MarkAndTemporaryFileFlagsComeBack()
    {
        using CScandAllApiCli cli = Open();
        // The bean stores this setting inverted: off is 1 in create_temporary_file_off_flag, and
        // on is 0.
        cli.SetDoMarkMultifeed(true);
        cli.SetDoMarkAutomaticImageQualityChecker(true);
        cli.SetDoCreateTemporaryFile(false);
        Assert.True(cli.DoMarkMultifeed() && cli.DoMarkAutomaticImageQualityChecker());
        Assert.False(cli.DoCreateTemporaryFile());
        Assert.Equal(1, Bean(cli)->create_temporary_file_off_flag);
        cli.SetDoCreateTemporaryFile(true);
        Assert.True(cli.DoCreateTemporaryFile());
        Assert.Equal(0, Bean(cli)->create_temporary_file_off_flag);
    }

    [Fact]
    public void JpegQualityIsOneSetting()
    {
        using CScandAllApiCli cli = Open("jpeg_quality=80");
        // The getter returns the value from the profile line until the setter replaces it.
        Assert.Equal(80, cli.GetJpegQuality());
        cli.SetJpegQuality(95);
        Assert.Equal(95, cli.GetJpegQuality());
    }
}
