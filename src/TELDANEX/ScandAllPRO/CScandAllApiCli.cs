/*
 * Wraps a native batch-settings structure (m_pBean) so callers can read and write scanner batch
 * options as small integer codes and booleans instead of raw native values. Setters turn each code
 * into its native encoding: colour modes, compression values, file-type IDs, and job-separation
 * and linking flags. Getters turn the values back through inverse tables, so a code written on one
 * side reads back as the same code. Boolean options are stored as int 1/0. Strings are read out of
 * the structure through Native.GetString. Errors come from static fields on Native that all
 * instances share, and every scan request goes through DoScan with a mode number.
 */
using System;

namespace TELDANEX.ScandAllPRO
{
    public partial class CScandAllApiCli : IDisposable
    {
        /// <summary>
        /// GetCurrentFileInformation copies the main output settings into these fields as raw
        /// native numbers, not translated codes; for example, scan_mode 0x1000000 is stored here
        /// rather than colour code 2.
        /// </summary>
        public int m_bOldMultiStream;
        public int m_bOldColorDetect;
        public int m_iOldFileTypeID;
        public int m_lOldColorformat;
        public int m_lOldCompression;

        /// <summary>
        /// GetCurrentFileInformation takes the same raw snapshot of the sub (separate-file) output
        /// into these fields.
        /// </summary>
        public int m_iOldSubFileTypeID;
        public int m_lOldSubColorformat;
        public int m_lOldSubCompression;

        /// <summary>
        /// Every getter and setter here dereferences this pointer without a null check, so it must
        /// point at a valid native bean before any of them is called.
        /// </summary>
        private unsafe CExtendBatchBean* m_pBean;

        private int m_bScanContinueBackUp;
        private int m_iWriteModeBackUp;
        private int m_bOcrLogConfirmBackUp;
        private short m_nPaperSupplyStatus;
        private int m_bBatchScanNotShowImage = 0;

        /// <summary>
        /// These pointers are static, so all instances share the same paper tables.
        /// </summary>
        private static unsafe PaperMapEntry* m_mapPaperSizeISIS;
        private static unsafe PaperMapEntry* m_mapPaperSizeTwain;
        private static unsafe PaperMapEntry* m_mapPaperSupply;

        /// <summary>
        /// GetFilter compares each filter-list entry against these names, and their order fixes the
        /// filter codes 0 to 4.
        /// </summary>
        private static string m_strPluginCorrectionName;
        private static string m_strPluginFrameName;
        private static string m_strPluginInvertName;
        private static string m_strPluginLeftRightName;
        private static string m_strPluginUpsideDownName;

        static private int MAX_PAGE_SIDE = 1;
        static private int MAX_STREAM_COUNTER = 1;
        static private int MAX_OCR_STRING = 64;
        static private int MAX_BARCODE_LENGTH = 32;

        /// <summary>
        /// Passes the address of the embedded batch_bean, not m_pBean itself, to
        /// Native.DeleteBatchBean.
        /// </summary>
        public unsafe void Remove()
        {
            Native.DeleteBatchBean(&m_pBean->batch_bean);
        }

        public unsafe void SetType(short nType)
        {
            m_pBean->batch_bean.scan_type = nType;
        }

        public void SetPaperSize(Int16 nPaperSize, bool bDriverType)
        {
            SetPaperSizeProperty(nPaperSize, bDriverType);
        }

        public void SetPaperSupply(Int16 nPaperSupply, Int16 nPaperSupplyStatus)
        {
            SetPaperSupplyProperty(nPaperSupply, nPaperSupplyStatus);
        }

        /// <summary>
        /// Flags are stored as int 1 or 0, and the matching Do... getter reads any nonzero value as
        /// true.
        /// </summary>
        public unsafe void SetDoMarkAutomaticImageQualityChecker(bool doMarkAutomaticImageQualityChecker)
        {
            m_pBean->mark_automatic_image_quality_failure_page = doMarkAutomaticImageQualityChecker ? 1 : 0;
        }

        public unsafe void SetDoMarkMultifeed(bool doMarkMultifeed)
        {
            m_pBean->mark_multi_feed_page = doMarkMultifeed ? 1 : 0;
        }
        
        /// <summary>
        /// Both unmark methods go through DelMark: a single page passes its index with true, while
        /// UnmarkAll passes -2 with false.
        /// </summary>
        public int Unmark(int pageIndex)
        {
            return DelMark(pageIndex, true);
        }

        public int UnmarkAll()
        {
            return DelMark(-2, false);
        }

        public unsafe void SetDoSaveToFile(bool doSaveToFile)
        {
            m_pBean->save_file_flag = doSaveToFile ? 1 : 0;
        }

        public unsafe void SetDoOutputSimultaneously(bool doOutputSimultaneously)
        {
            m_pBean->output_job_separator_page_flag = doOutputSimultaneously ? 1 : 0;
        }

        public unsafe void SetDoAutomaticDetection(bool doAutomaticDetection)
        {
            m_pBean->BitDepInit_JugdeScaner_type = doAutomaticDetection ? 1 : 0; // Enable detection if true
        }

        /// <summary>
        /// The native field is an off flag, so the value is inverted: true stores 0 and false
        /// stores 1. DoCreateTemporaryFile inverts it back.
        /// </summary>
        public unsafe void SetDoCreateTemporaryFile(bool doCreateTemporaryFile)
        {
            int boolInt = doCreateTemporaryFile ? 0 : 1;
            m_pBean->create_temporary_file_off_flag = boolInt;
        }

        /// <summary>
        /// The bool argument selects the main output (true) or the sub output (false).
        /// SetSubFolderName and the other Sub setters call the same helpers with false.
        /// </summary>
        public void SetFolderName(string strFolderName)
        {
            SetFolderNameProperty(strFolderName, true);
        }

        public void SetFileFormat(Int16 nFileFormat)
        {
            SetFileFormatProperty(nFileFormat, true);
        }

        /// <summary>
        /// Maps colour codes 1 to 8 onto native scan_mode values; for example, 4 becomes 0x3000000.
        /// GetColorFormatProperty holds the inverse table, so GetColorFormat returns 4 again.
        /// </summary>
        public unsafe void SetColorFormat(Int16 nColorFormat)
        {
            // A code outside 1 to 8 leaves this initial 2748 in scan_mode. GetColorFormatProperty
            // does not list 2748, so it reads back as 0.
            int lColorFormat = 2748;

            switch (nColorFormat) {
            case 1:
                lColorFormat = 0;
                break;
            case 2:
                lColorFormat = 0x1000000;
                break;
            case 3:
                lColorFormat = 0x2000000;
                break;
            case 4:
                lColorFormat = 0x3000000;
                break;
            case 5:
                lColorFormat = 0x7000000;
                break;
            case 6:
                lColorFormat = 0x3200000;
                break;
            case 7:
                lColorFormat = 0x7200000;
                break;
            case 8:
                lColorFormat = 0x7300000;
                break;
            default:
                break;
            }

            m_pBean->scan_mode = lColorFormat;
        }

        /// <summary>
        /// isDecreaseColorNone chooses between a default derived from the file type and the
        /// explicit compression table; see SetCompressionTypeProperty.
        /// </summary>
        public void SetCompressionType(Int16 nCompressionType, bool isDecreaseColorNone)
        {
            SetCompressionTypeProperty(nCompressionType, isDecreaseColorNone, true);
        }

        public void SetJpegQuality(Int16 nJpegQuality)
        {
            SetJpegQualityProperty(nJpegQuality);
        }

        /// <summary>
        /// true selects the main file-name settings, and SetSubFileName passes false.
        /// </summary>
        public void SetFileName(bool doUseNameRule, CNameSchemaCli cNameSchemaCli)
        {
            SetFileNameProperty(true, doUseNameRule, cNameSchemaCli);
        }

        public unsafe void SetDoUseBatchFolder(bool doUseBatchFolder)
        {
            m_pBean->create_sub_folder_after_split_flag = doUseBatchFolder ? 1 : 0;
        }

        public void SetSubFolderName(string strSubFolderName)
        {
            SetFolderNameProperty(strSubFolderName, false);
        }

        public void SetSubFileFormat(Int16 nSubFileFormat)
        {
            SetFileFormatProperty(nSubFileFormat, false);
        }

        /// <summary>
        /// Uses the same table as SetColorFormat but writes to separate_file_scan_mode. An unknown
        /// code again stores 2748, which reads back as 0.
        /// </summary>
        public unsafe void SetSubColorFormat(Int16 nSubColorFormat)
        {
            int lColorFormat = 2748;

            switch (nSubColorFormat) {
            case 1:
                lColorFormat = 0;
                break;
            case 2:
                lColorFormat = 0x1000000;
                break;
            case 3:
                lColorFormat = 0x2000000;
                break;
            case 4:
                lColorFormat = 0x3000000;
                break;
            case 5:
                lColorFormat = 0x7000000;
                break;
            case 6:
                lColorFormat = 0x3200000;
                break;
            case 7:
                lColorFormat = 0x7200000;
                break;
            case 8:
                lColorFormat = 0x7300000;
                break;
            default:
                break;
            }

            m_pBean->separate_file_scan_mode = lColorFormat;
        }

        public void SetSubCompressionType(Int16 bSubCompressionType, bool isSubDecreaseColorNone)
        {
            SetCompressionTypeProperty(bSubCompressionType, isSubDecreaseColorNone, false);
        }

        public void SetSubFileName(bool doSubUseNameRule, CNameSchemaCli cSubNameSchemaCli)
        {
            SetFileNameProperty(false, doSubUseNameRule, cSubNameSchemaCli);
        }

        public void SetJobSeparationType(Int16 nJobSeparationType)
        {
            SetJobSeparatorProperty(nJobSeparationType);
        }
        
        /// <summary>
        /// Stored as given, with no range check, so zero or negative values go straight into the
        /// bean.
        /// </summary>
        public unsafe void SetSeparationPageNumber(Int16 nSeparationPageNumber)
        {
            m_pBean->job_separator_sheet_detection_number = nSeparationPageNumber;
        }

        public unsafe void SetDoRemovePatchCode(bool doRemovePatchCode)
        {
            m_pBean->delete_current_page_code = doRemovePatchCode ? 1 : 0;
        }

        public unsafe void SetDoRemovePatchCodeNextPage(bool doRemovePatchCodeNextPage)
        {
            m_pBean->delete_next_page_code = doRemovePatchCodeNextPage ? 1 : 0; 
        }

        public unsafe void SetDoRemoveBarcode(bool doRemoveBarcode)
        {
            m_pBean->delete_current_page_barcode = doRemoveBarcode ? 1 : 0;
        }

        public unsafe void SetDoRemoveBarcodeNextPage(bool doRemoveBarcodeNextPage)
        {
            m_pBean->delete_next_page_barcode = doRemoveBarcodeNextPage ? 1 : 0;
        }

        public unsafe void SetDoRemoveJobSeparator(bool doRemoveJobSeparator)
        {
            m_pBean->delete_job_separator_page_flag = doRemoveJobSeparator ? 1 : 0;
        }

        public unsafe void SetDoRecognizeBarcode(bool doRecognizeBarcode)
        {
            m_pBean->barcode_ocr_flag = doRecognizeBarcode ? 1 : 0;
        }

        /// <summary>
        /// Writes user_zone_flag, which DoStopScanningJobSeparator reads back.
        /// </summary>
        public unsafe void SetDoStopScanningJobSeparator(bool doStopScanningJobSeparator)
        {
            m_pBean->user_zone_flag = doStopScanningJobSeparator ? 1 : 0;
        }

        public unsafe void SetDoUseZoneOCR(bool doUseZoneOCR)
        {
            m_pBean->zone_ocr_flag = doUseZoneOCR ? 1 : 0;
        }

        public void SetLinkingType(Int16 nLinkingType)
        {
            SetLinkingTypeProperty(nLinkingType);
        }

        public unsafe void SetDoDeleteScannedImageFilesAfterLinking(bool DoDeleteScannedImageFilesAfterLinking)
        {
            m_pBean->delete_link_after_transfer_flag = DoDeleteScannedImageFilesAfterLinking ? 1 : 0;
        }

        /// <summary>
        /// The size is stored even when the check is turned off, so it survives switching the flag
        /// off and on again.
        /// </summary>
        public unsafe void SetMail(bool doCheckMailSize, Int32 iMailCheckOnSize)
        {
            int iMailCheckOn = doCheckMailSize ? 1 : 0;
            m_pBean->mail_check_on = iMailCheckOn;
            m_pBean->mail_check_on_size = iMailCheckOnSize;
        }

        public unsafe void SetDoUseTwain(bool bUseTwain)
        {
            m_pBean->use_twain_data_source = bUseTwain ? 1 : 0;
        }
        
        /// <summary>
        /// Turns the barcode search region on or off, stores the resolution, converts the four
        /// edges to the native unit, and then sets the enabled barcode types.
        /// </summary>
        public unsafe void SetJobSeparationBarcodeDetectRange(bool isLimit,
            Int32 iResolution, double dbTop, double dbBottom, double dbLeft, double dbRight, Int32 iRegionUnit,
            bool isBarcodeTypeUpcEanJan, bool isBarcodeTypeCode39, bool isBarcodeTypeCode128,
            bool isBarcodeTypeCodabar,  bool isBarcodeTypeITF, bool isBarcodeTypePDF417, bool isBarcodeTypeQRCode)
        {
            m_pBean->barcode_ocr_roi_onoff = isLimit ? 1 : 0;
            // A negative resolution is stored as 0; zero or positive values are stored as given.
            if (iResolution < 0) {
                m_pBean->barcode_ocr_roi_resolution = 0;
            }
            else {
                m_pBean->barcode_ocr_roi_resolution = iResolution;
            }

            // When the region is off, scan_unit is reset to 0 and the stored edges keep their
            // earlier values. The edge getters return 0.0 in that state, so the stale edges are
            // never reported.
            if (m_pBean->barcode_ocr_roi_onoff == 0) {
                m_pBean->scan_unit = 0;
            }
            else {
                // Otherwise scan_unit becomes 1 and the edges are converted. Unit 1 divides by
                // 25.4, the millimetres per inch, so 50.8 becomes 2.0. Unit 2 divides by the
                // resolution, so 600 at 300 becomes 2.0. Any other unit keeps the values as given.
                m_pBean->scan_unit = 1;
                switch (iRegionUnit) {
                case 1:
                    dbTop /= 25.4;
                    dbBottom /= 25.4;
                    dbLeft /= 25.4;
                    dbRight /= 25.4;
                    break;
                case 2:
                    double res = iResolution;
                    dbTop = dbTop / res;
                    dbBottom = dbBottom / res;
                    dbLeft = dbLeft / res;
                    dbRight = dbRight / res;
                    break;
                }

                m_pBean->scan_area_top = dbTop;
                m_pBean->scan_area_bottom = dbBottom;
                m_pBean->scan_area_left = dbLeft;
                m_pBean->scan_area_right = dbRight;
            }

            // Called on both branches, so the barcode type flags are updated even when the region
            // is off.
            SetJobSeparationBarcodeDetectType(isBarcodeTypeUpcEanJan, isBarcodeTypeCode39,
                isBarcodeTypeCode128, isBarcodeTypeCodabar, isBarcodeTypeITF,
                isBarcodeTypePDF417, isBarcodeTypeQRCode);
        }

        /// <summary>
        /// Enables the zone OCR region and stores its edges as whole pixels at iResolution.
        /// zone_ocr_scan_unit is not set here, so SetRangeUnit must be given the same unit for the
        /// GetZoneOcrRect getters to convert back correctly.
        /// </summary>
        public unsafe void SetZoneOcrRect(Int32 iLanguage,
            Int32 iResolution, double dbTop, double dbBottom, double dbLeft, double dbRight, Int32 iRegionUnit)
        {
            m_pBean->zone_ocr_roi_onoff = 1;
            m_pBean->zone_ocr_language = iLanguage;
            m_pBean->zone_ocr_resolution = iResolution;
            // Unit 0 multiplies inches by the resolution (1.5 at 300 gives 450). Unit 1 converts
            // millimetres first (25.4 at 300 gives 300). Any other unit takes the values as
            // pixels. The int casts truncate, so 0.333 at 300 stores 99.
            switch (iRegionUnit) {
            case 0:
                m_pBean->zone_ocr_top = (int)(iResolution * dbTop);
                m_pBean->zone_ocr_bottom = (int)(iResolution * dbBottom);
                m_pBean->zone_ocr_left = (int)(iResolution * dbLeft);
                m_pBean->zone_ocr_right = (int)(iResolution * dbRight);
                break;
            case 1:
                m_pBean->zone_ocr_top = (int)(iResolution * dbTop / 25.4);
                m_pBean->zone_ocr_bottom = (int)(iResolution * dbBottom / 25.4);
                m_pBean->zone_ocr_left = (int)(iResolution * dbLeft / 25.4);
                m_pBean->zone_ocr_right = (int)(iResolution * dbRight / 25.4);
                break;
            default:
                m_pBean->zone_ocr_top = (int)dbTop;
                m_pBean->zone_ocr_bottom = (int)dbBottom;
                m_pBean->zone_ocr_left = (int)dbLeft;
                m_pBean->zone_ocr_right = (int)dbRight;
                break;
            }

            // Setting a single rectangle through this method always clears multi_area_ocr_flag.
            m_pBean->multi_area_ocr_flag = 0;
        }
        
        /// <summary>
        /// The value is cast to Int16, so anything outside that range wraps. GetZoneOcrRectPos and
        /// GetBarcodeDetectRangePos both read this field to choose their reverse conversion.
        /// </summary>
        public unsafe void SetRangeUnit(Int32 regionUnit) {
            m_pBean->zone_ocr_scan_unit = (Int16)regionUnit;
        }   
        
        public unsafe void SetPrint(bool doPrintHeaderPageNumber, bool doPrintHeaderDate,
            Int32 iPrintPageFormatType, bool doPrintCenter)
        {
            m_pBean->print_header_page_num_flag = doPrintHeaderPageNumber ? 1 : 0;
            m_pBean->print_header_scan_date_flag = doPrintHeaderDate ? 1 : 0;
            m_pBean->print_page_format_type = iPrintPageFormatType;
            m_pBean->print_header_center_flag = doPrintCenter ? 1 : 0;
        }

        /// <summary>
        /// Copies the current native values, untranslated, into the public m_*Old fields. The two
        /// compression snapshots take the decreace_color_depth flags.
        /// </summary>
        public unsafe void GetCurrentFileInformation()
        {
            this.m_bOldMultiStream = m_pBean->output_job_separator_page_flag;
            this.m_bOldColorDetect = m_pBean->BitDepInit_JugdeScaner_type;
            this.m_iOldFileTypeID = m_pBean->data_format_type;
            this.m_lOldColorformat = m_pBean->scan_mode;
            this.m_lOldCompression = m_pBean->decreace_color_depth_flag;
            this.m_iOldSubFileTypeID = m_pBean->data_format_type_sub;
            this.m_lOldSubColorformat = m_pBean->separate_file_scan_mode;
            this.m_lOldSubCompression = m_pBean->decreace_color_depth_sub_flag;
        }

        /// <summary>
        /// Native.GetString reads the bean's text field and new string builds a managed string from
        /// it; the other string getters follow the same pattern.
        /// </summary>
        public unsafe string GetDescription() {
            return new string(Native.GetString(&m_pBean->batch_bean.name));
        }

        /// <summary>
        /// pixel_type is narrowed to Int16.
        /// </summary>
        public unsafe Int16 GetPixelType()
        {
            return (Int16)(m_pBean->batch_bean.pixel_type);
        }

        public unsafe Int16 GetResolution()
        {
            return m_pBean->batch_bean.resolution;
        }

        /// <summary>
        /// Flag getters read any nonzero value as true, so a native 2 still counts as enabled.
        /// </summary>
        public unsafe bool DoMarkAutomaticImageQualityChecker() {
            return m_pBean->mark_automatic_image_quality_failure_page == 0 ? false : true;
        }

        public unsafe bool DoMarkMultifeed() {
            return m_pBean->mark_multi_feed_page == 0 ? false : true;
        }

        public unsafe bool DoOutputSimultaneously()
        {
            return m_pBean->output_job_separator_page_flag == 0 ? false : true;
        }

        public unsafe bool DoAutomaticDetection()
        {
            return m_pBean->BitDepInit_JugdeScaner_type == 0 ? false : true;
        }

        /// <summary>
        /// Inverted read of the off flag: a stored 0 means temporary files are created.
        /// </summary>
        public unsafe bool DoCreateTemporaryFile()
        {
            return m_pBean->create_temporary_file_off_flag == 0 ? true : false;
        }

        public unsafe string GetFolderName() {
            return new string(Native.GetString(&m_pBean->folder_name));
        }

        /// <summary>
        /// Translates the native file-type ID into code 1 to 8; for example, 35102 gives 4. Unknown
        /// IDs give 0. GetFileFormatProperty uses the same table.
        /// </summary>
        public unsafe Int16 GetFileFormat() {
            switch (m_pBean->data_format_type) {
            case 35100:
                return 1;
            case 35111:
                return 2;
            case 35101:
                return 3;
            case 35102:
                return 4;
            case 35110:
                return 5;
            case 35103:
                return 6;
            case 35113:
                return 7;
            case 35112:
                return 8;
            }
            return 0;
        }

        /// <summary>
        /// Translates scan_mode back to colour code 1 to 8, or 0 when the value is not in the
        /// table.
        /// </summary>
        public unsafe Int16 GetColorFormat() {
            return GetColorFormatProperty(m_pBean->scan_mode);
        }

        /// <summary>
        /// Reads decreace_color_depth_flag through the compression table. 34661 reads as 4, the 819
        /// written by the isDecreaseColorNone path reads as 10, and the 1 written for an unknown
        /// code reads as 0.
        /// </summary>
        public unsafe Int16 GetCompressionType() {
            return GetCompressionTypeProperty(m_pBean->decreace_color_depth_flag);
        }

        public unsafe Int16 GetJpegQuality() {
            return m_pBean->jpeg_quality;
        }

        public CNameSchemaCli GetFileName()
        {
            return GetFileNameProperty(true);
        }

        public unsafe bool DoUseNameRule() {
            return m_pBean->file_name.chg_file_name_flag == 0 ? false : true;
        }

        public unsafe bool DoUseBatchFolder()
        {
            return m_pBean->create_sub_folder_after_split_flag == 0 ? false : true;
        }

        public unsafe string GetSubFolderName() {
            return new string(Native.GetString(&m_pBean->folder_name_sub));
        }

        /// <summary>
        /// Applies the GetFileFormat table to the sub file type.
        /// </summary>
        public unsafe Int16 GetSubFileFormat() {
            switch (m_pBean->data_format_type_sub) {
            case 35100:
                return 1;
            case 35111:
                return 2;
            case 35101:
                return 3;
            case 35102:
                return 4;
            case 35110:
                return 5;
            case 35103:
                return 6;
            case 35113:
                return 7;
            case 35112:
                return 8;
            }
            return 0;
        }

        public unsafe Int16 GetSubColorFormat() {
            return GetColorFormatProperty(m_pBean->separate_file_scan_mode);
        }

        public unsafe Int16 GetSubCompressionType() {
            return GetCompressionTypeProperty(m_pBean->decreace_color_depth_sub_flag);
        }        

        public CNameSchemaCli GetSubFileName()
        {
            return GetFileNameProperty(false);
        }

        public unsafe bool DoSubUseNameRule() {
            return m_pBean->file_name_sub.chg_file_name_flag == 0 ? false : true;
        }

        /// <summary>
        /// Reverses SetJobSeparatorProperty by checking the flags in priority order: punch first,
        /// then double feed, then patch code, then same_job_check alone. Patch code gives 5 when
        /// same_job_check is also set and 3 otherwise. same_job_check alone gives 2, and no flag
        /// gives 0. For example, patch_code_sheet 1 with same_job_check 1 gives 5.
        /// </summary>
        public unsafe Int16 GetJobSeparationType() {
            if (m_pBean->punch_onoff != 0) {
                return 1;
            }
            else if (m_pBean->double_feed_onoff != 0) {
                return 4;
            }
            else if (m_pBean->patch_code_sheet != 0) {
                return m_pBean->same_job_check != 0 ? (Int16)5 : (Int16)3;
            }
            else {
                return m_pBean->same_job_check != 0 ? (Int16)2 : (Int16)0;
            }
        }
        
        public unsafe Int16 GetSeparationPageNumber()
        {
            return m_pBean->job_separator_sheet_detection_number;
        }

        public unsafe bool DoRemovePatchCode() {
            return m_pBean->delete_current_page_code == 0 ? false : true;
        }

        public unsafe bool DoRemovePatchCodeNextPage() {
            return m_pBean->delete_next_page_code == 0 ? false : true;
        }

        public unsafe bool DoRemoveBarcode() {
            return m_pBean->delete_current_page_barcode == 0 ? false : true;
        }

        public unsafe bool DoRemoveBarcodeNextPage() {
            return m_pBean->delete_next_page_barcode == 0 ? false : true;
        }

        public unsafe bool DoRemoveJobSeparator() {
            return m_pBean->delete_job_separator_page_flag == 0 ? false : true;
        }
        
        public unsafe bool DoRecognizeBarcode() {
            return m_pBean->barcode_ocr_flag == 0 ? false : true;
        }
        
        public unsafe bool DoStopScanningJobSeparator() {
            return m_pBean->user_zone_flag == 0 ? false : true;
        }
        
        /// <summary>
        /// Splits fileter_exec_name on the bean's separator string, dropping empty pieces. Each
        /// piece that matches a plugin name becomes its code: correction 0, frame 1, invert 2,
        /// left-right 3, upside-down 4.
        /// </summary>
        public unsafe Int16[] GetFilter()
        {
            Int16[] ret = null;
            string strFilterNames = new string(Native.GetString(&m_pBean->fileter_exec_name));
            // The separator is read from the bean itself, so the split follows whatever separator
            // the native side stored.
            string[] strSeparators = new string[] { new string(Native.GetString(&m_pBean->batch_bean.separator)) };
            string[] strSplitCode = strFilterNames.Split(strSeparators, StringSplitOptions.RemoveEmptyEntries);
            int iSplitCodeLength = strSplitCode.Length;
            ret = new short[iSplitCodeLength];
            int i = 0;
            // A piece that matches no plugin name is skipped and i does not advance, so i counts
            // only recognised filters. With three pieces, two of which match invert and frame in
            // that order, ret becomes [2, 1].
            for (int iSplitCodeIndex = 0; iSplitCodeIndex < iSplitCodeLength; iSplitCodeIndex++)
            {
                // string.Compare without options is a case-sensitive, culture-based comparison, so
                // names must match in letter case.
                if (string.Compare(m_strPluginCorrectionName, strSplitCode[iSplitCodeIndex]) == 0)
                {
                    ret[i] = 0;
                    i++;
                }
                else if (string.Compare(m_strPluginFrameName, strSplitCode[iSplitCodeIndex]) == 0)
                {
                    ret[i] = 1;
                    i++;
                }
                else if (string.Compare(m_strPluginInvertName, strSplitCode[iSplitCodeIndex]) == 0)
                {
                    ret[i] = 2;
                    i++;
                }
                else if (string.Compare(m_strPluginLeftRightName, strSplitCode[iSplitCodeIndex]) == 0)
                {
                    ret[i] = 3;
                    i++;
                }
                else if (string.Compare(m_strPluginUpsideDownName, strSplitCode[iSplitCodeIndex]) == 0)
                {
                    ret[i] = 4;
                    i++;
                }
            }

            // Shrinks the array to the recognised entries. Unused slots hold 0, and left in place
            // they would read as the correction filter code.
            if(iSplitCodeLength != i)
            {
                Array.Resize(ref ret, i);
            }
            return ret;
        }

        public unsafe bool DoUseZoneOCR() {
            return m_pBean->zone_ocr_flag == 0 ? false : true;
        }

        /// <summary>
        /// ext_app 0 means no linking and gives 0 whatever ext_effect holds. Otherwise ext_effect
        /// maps back through the inverse of SetLinkingTypeProperty; for example, 4 gives 2 and 3
        /// gives 3. An unlisted ext_effect also gives 0.
        /// </summary>
        public unsafe Int16 GetLinkingType()
        {
            if (m_pBean->ext_app == 0) {
                return 0;
            }

            switch(m_pBean->ext_effect) {
            case 2:
                return 1;
            case 3:
                return 3;
            case 4:
                return 2;
            case 6:
                return 4;
            case 7:
                return 5;
            }

            return 0;
        }

        public unsafe bool DoDeleteScannedImageFilesAfterLinking() {
            return m_pBean->delete_link_after_transfer_flag == 0 ? false : true;
        }

        public unsafe bool DoCheckMailSize() {
            return m_pBean->mail_check_on == 0 ? false : true;
        }

        public unsafe Int32 GetMailCheckOnSize() {
            return m_pBean->mail_check_on_size;
        }

        public unsafe string GetFtpHostName() {
            return new string(Native.GetString(&m_pBean->ftp_host_name));
        }

        /// <summary>
        /// ftp_port_number is narrowed to Int16. Ports up to 32767 come back unchanged, while
        /// larger ones wrap negative; for example, 50000 returns -15536.
        /// </summary>
        public unsafe Int16 GetFtpPortNumber()
        {
            return (Int16)(m_pBean->ftp_port_number);
        }

        public unsafe string GetFtpFolder()
        {
            return new string(Native.GetString(&m_pBean->ftp_dest_folder));
        }

        public unsafe string GetFtpUserName() {
            return new string(Native.GetString(&m_pBean->ftp_user));
        }

        public unsafe string GetFtpPassword() {
            return new string(Native.GetString(&m_pBean->ftp_password));
        }

        public unsafe bool DoFtpAnonymous() {
            return m_pBean->ftp_anonymous_onoff == 0 ? false : true;
        }

        public unsafe Int16 GetFtpHowToConnect()
        {
           return (Int16)(m_pBean->ftp_connect);
        }

        public unsafe string GetFtpProxy() {
            return new string(Native.GetString(&m_pBean->ftp_proxy));
        }

        public unsafe string GetFtpAddressesDoNotUseProxy() {
            return new string(Native.GetString(&m_pBean->ftp_donot_use_proxy));
        }

        public unsafe bool DoFtpSetUpTimeOut() {
            return m_pBean->ftp_change_time_onoff == 0 ? false : true;
        }

        public unsafe Int16 GetFtpSessionTimeOut()
        {
            return (Int16)(m_pBean->ftp_session_time);
        }

        public unsafe Int16 GetFtpDataTransferTimeOut()
        {
            return (Int16)(m_pBean->ftp_transfer_time);
        }

        public unsafe bool DoFtpOverwrite() {
            return m_pBean->ftp_ow == 0 ? false : true;
        }

        public unsafe string GetApplicationPath() {
            return new string(Native.GetString(&m_pBean->AppPath));
        }

        public unsafe string GetApplicationParameter() {
            return new string(Native.GetString(&m_pBean->AppPara));
        }

        public unsafe bool DoUseTwain() {
            return m_pBean->use_twain_data_source == 0 ? false : true;
        }

        public unsafe Int32 GetJobSeparationBarcodeResolution()
        {
            return m_pBean->barcode_ocr_roi_resolution;
        }

        /// <summary>
        /// Returns 0.0 while the barcode region is off. Otherwise the stored edge is converted back
        /// through GetBarcodeDetectRangePos. The other three edge getters work the same way.
        /// </summary>
        public unsafe double GetJobSeparationBarcodeDetectRangeTop() {
            if (m_pBean->barcode_ocr_roi_onoff == 0) {
                return 0.0;
            }
            return GetBarcodeDetectRangePos(m_pBean->scan_area_top);
        }

        public unsafe double GetJobSeparationBarcodeDetectRangeBottom() {
            if (m_pBean->barcode_ocr_roi_onoff == 0) {
                return 0.0;
            }
            return GetBarcodeDetectRangePos(m_pBean->scan_area_bottom);
        }

        public unsafe double GetJobSeparationBarcodeDetectRangeLeft() {
            if (m_pBean->barcode_ocr_roi_onoff == 0) {
                return 0.0;
            }
            return GetBarcodeDetectRangePos(m_pBean->scan_area_left);
        }

        public unsafe double GetJobSeparationBarcodeDetectRangeRight() {
            if (m_pBean->barcode_ocr_roi_onoff == 0) {
                return 0.0;
            }
            return GetBarcodeDetectRangePos(m_pBean->scan_area_right);
        }

        /// <summary>
        /// True only when all four bits 0x10, 0x20, 0x80 and 0x100 are set and bit 0x40000000 is
        /// clear. A mode with only some of those bits, such as 0x30, reads false.
        /// </summary>
        public unsafe bool IsBarcodeTypeUpcEanJan() {
            int iBarcodeType = m_pBean->barcode_ocr_mode;
            return (((iBarcodeType & 0x20) != 0)
                    && ((iBarcodeType & 0x100) != 0)
                    && ((iBarcodeType & 0x10) != 0)
                    && ((iBarcodeType & 0x80) != 0)
                    && ((iBarcodeType & 0x40000000) == 0));
        }

        /// <summary>
        /// The one-dimensional checks need bit 0x40000000 clear, while PDF417 and QR Code need it
        /// set, so one mode can never report types from both groups. For example, mode 0xA reports
        /// Code39 and Codabar.
        /// </summary>
        public unsafe bool IsBarcodeTypeCode39() {
            int iBarcodeType = m_pBean->barcode_ocr_mode;
            return (((iBarcodeType & 0x2) != 0)
                    && ((iBarcodeType & 0x40000000) == 0));
        }

        public unsafe bool IsBarcodeTypeCodabar() {
            int iBarcodeType = m_pBean->barcode_ocr_mode;
            return (((iBarcodeType & 0x8) != 0)
                    && ((iBarcodeType & 0x40000000) == 0));
        }

        public unsafe bool IsBarcodeTypeITF() {
            int iBarcodeType = m_pBean->barcode_ocr_mode;
            return (((iBarcodeType & 0x1) != 0)
                    && ((iBarcodeType & 0x40000000) == 0));
        }

        /// <summary>
        /// Requires bit 0x800 together with the 0x40000000 bit.
        /// </summary>
        public unsafe bool IsBarcodeTypePDF417() {
            int iBarcodeType = m_pBean->barcode_ocr_mode;
            return (((iBarcodeType & 0x800) != 0)
                    && ((iBarcodeType & 0x40000000) != 0));
        }

        public unsafe bool IsBarcodeTypeQRCode() {
            int iBarcodeType = m_pBean->barcode_ocr_mode;
            return (((iBarcodeType & 0x2000) != 0)
                    && ((iBarcodeType & 0x40000000) != 0));
        }

        /// <summary>
        /// Unlike the other flag getters, this compares with 1 exactly, so a stored 2 reads false.
        /// </summary>
        public unsafe bool DoOutputIndexInfoEachDocument() {
            return m_pBean->output_zone_index == 1;
        }

        public unsafe string GetColumnDelimiter() {
            return new string(Native.GetString(&m_pBean->output_apart));
        }

        public unsafe Int32 GetZoneOcrLnaguage()
        {
            return m_pBean->zone_ocr_language;
        }

        public unsafe Int32 GetZoneOcrResolution()
        {
            return m_pBean->zone_ocr_resolution;
        }

        /// <summary>
        /// Converts the stored pixel edge back through GetZoneOcrRectPos, using the current
        /// zone_ocr_scan_unit and zone OCR resolution.
        /// </summary>
        public unsafe double GetZoneOcrRectTop()
        {
            return GetZoneOcrRectPos(m_pBean->zone_ocr_top);
        }

        public unsafe double GetZoneOcrRectLeft()
        {
            return GetZoneOcrRectPos(m_pBean->zone_ocr_left);
        }

        public unsafe double GetZoneOcrRectRight()
        {
            return GetZoneOcrRectPos(m_pBean->zone_ocr_right);
        }

        public unsafe double GetZoneOcrRectBottom()
        {
            return GetZoneOcrRectPos(m_pBean->zone_ocr_bottom);
        }

        public unsafe Int32 GetRangeUnit() {
            return (Int32)(m_pBean->zone_ocr_scan_unit);
        }

        public unsafe string GetSPSHostName() {
            return new string(Native.GetString(&m_pBean->apl_sps_host));
        }

        public unsafe string GetSPSUserName() {
            return new string(Native.GetString(&m_pBean->apl_sps_user));
        }

        public unsafe string GetSPSPassword() {
            return new string(Native.GetString(&m_pBean->apl_sps_password));
        }

        public unsafe string GetSPSSiteName() {
            return new string(Native.GetString(&m_pBean->apl_sps_site));
        }

        public unsafe string GetSPSFolder() {
            return new string(Native.GetString(&m_pBean->apl_sps_folder));
        }

        public unsafe bool DoSPSCheckIn() {
            return m_pBean->apl_sps_checkin == 0 ? false : true;
        }

        public unsafe string GetSPSComment() {
            return new string(Native.GetString(&m_pBean->apl_sps_comment));
        }

        public unsafe bool DoSPSMakeDocumentPublic() {
            return m_pBean->apl_sps_pubdoc == 0 ? false : true;
        }

        public unsafe string GetSPSTitle() {
            return new string(Native.GetString(&m_pBean->apl_sps_title));
        }

        public unsafe string GetSPSDescription() {
            return new string(Native.GetString(&m_pBean->apl_sps_desc));
        }

        public unsafe string GetSPSKeywords() {
            return new string(Native.GetString(&m_pBean->apl_sps_keys));
        }

        public unsafe bool DoSPSOverwrite() {
            return m_pBean->apl_sps_ow == 0 ? false : true;
        }

        public unsafe Int32 GetPDFImageQuality()
        {
            return m_pBean->pdf_quality;
        }

        public unsafe bool DoPDFColorHighCompression() {
            return m_pBean->pdf_highcom_flag == 0 ? false : true;
        }

        public unsafe bool DoPDFConvertIntoSearchable() {
            return m_pBean->pdf_ocr == 0 ? false : true;
        }

        public unsafe Int32 GetPDFLanguage()
        {
            return (Int32)(m_pBean->pdf_language);
        }

        public unsafe bool DoPDFConvertOnlyFirstPage() {
            return m_pBean->pdf_one_page == 0 ? false : true;
        }

        public unsafe bool DoPDFAddDocumentOpenPassword() {
            return m_pBean->pdf_password == 0 ? false : true;
        }

        public unsafe bool DoPDFUseFixedPassword() {
            return m_pBean->pdf_passwd_type == 0 ? false : true;
        }

        public unsafe string GetPDFDocumentOpenPassword() {
            return new string(Native.GetString(&m_pBean->pdf_passwd));
        }

        public unsafe bool DoOutputIndexInfo()
        {
            return m_pBean->output_application_flag == 0 ? false : true;
        }

        public unsafe string GetIndexingInfoFileName()
        {
            return new string(Native.GetString(&m_pBean->output_application_filter_name));
        }

        public unsafe Int16 GetIndexingInfoFileType()
        {
            return (Int16)(m_pBean->output_application_file_kind);
        }

        public unsafe bool DoIndexingInfoOverwrite() {
            // Reads output_appilcation_flag, which is a separate field from the
            // output_application_flag read by DoOutputIndexInfo.
            return m_pBean->output_appilcation_flag == 0 ? false : true;
        }

        public unsafe bool DoPrintHeaderPageNumber() {
            return m_pBean->print_header_page_num_flag == 0 ? false : true;
        }

        public unsafe bool DoPrintHeaderDate() {
            return m_pBean->print_header_scan_date_flag == 0 ? false : true;
        }

        public unsafe Int32 GetPrintPageFormatType()
        {
            return m_pBean->print_page_format_type;
        }

        public unsafe bool DoPrintCenter() {
            return m_pBean->print_header_center_flag == 0 ? false : true;
        }

        public unsafe bool DoSaveToFile() {
            return m_pBean->save_file_flag == 0 ? false : true;
        }
        
        /// <summary>
        /// A jam overrides any stored error: when Native.g_bJam is true this returns 1, otherwise
        /// g_iErrorCode. Both fields are static on Native, so every instance sees the same error.
        /// </summary>
        public Int32 GetErrorCode() {
            return Native.g_bJam ? 1 : Native.g_iErrorCode;
        }

        /// <summary>
        /// Resets both the code and the jam flag. If g_bJam stayed set, GetErrorCode would keep
        /// returning 1.
        /// </summary>
        public void ClearErrorCode() {
            Native.g_iErrorCode = 0;
            Native.g_bJam = false;
        }

        /// <summary>
        /// The three scan entry points differ only in the mode passed to DoScan: 2 adds (with page
        /// index 0), 3 inserts at pageIndex, and 4 replaces at pageIndex.
        /// </summary>
        public int AddScan(System.IntPtr ipHwnd)
        {
            return DoScan(0, ipHwnd, 2);
        }

        public int InsertScan(int pageIndex, System.IntPtr ipHwnd)
        {
            return DoScan(pageIndex, ipHwnd, 3);
        }

        public int ReplaceScan(int pageIndex, System.IntPtr ipHwnd)
        {
            return DoScan(pageIndex, ipHwnd, 4);
        }

        private int ConvertFormBoolToInt(bool bBool)
        {
            return bBool ? 1 : 0;
        }

        /// <summary>
        /// Writes the packaging, file-type ID, multipage flag and extension either to the main
        /// fields or to the _sub fields. The extension pointer goes to Native.SetString together
        /// with the matching bean field.
        /// </summary>
        private unsafe void SetFileFormatProperty(bool isMain, int lSavePackaging, int iFileTypeID, bool bSaveMultipage, char* strSaveMainFileExt)
        {
            if (isMain){
                m_pBean->data_color_format = lSavePackaging;
                m_pBean->data_format_type = iFileTypeID;
                m_pBean->save_multi_page_onoff = bSaveMultipage ? 1 : 0;
                Native.SetString(&m_pBean->extract_file_name, strSaveMainFileExt);
            }
            else {
                m_pBean->data_color_format_sub = lSavePackaging;
                m_pBean->data_format_type_sub = iFileTypeID;
                m_pBean->save_multi_page_sub_onoff = bSaveMultipage ? 1 : 0;
                Native.SetString(&m_pBean->extract_file_name_sub, strSaveMainFileExt);
            }
        }

        /// <summary>
        /// Uses the same colour-code table as SetColorFormat but picks scan_mode or
        /// separate_file_scan_mode by isMain. Unknown codes store 2748.
        /// </summary>
        private unsafe void SetDecreaseColorProperty(Int16 nDecreaseColor, bool isMain)
        {
            int lDecreaseColor = 2748;
            switch (nDecreaseColor) {
            case 1:
                lDecreaseColor = 0;
                break;
            case 2:
                lDecreaseColor = 0x1000000;
                break;
            case 3:
                lDecreaseColor = 0x2000000;
                break;
            case 4:
                lDecreaseColor = 0x3000000;
                break;
            case 5:
                lDecreaseColor = 0x7000000;
                break;
            case 6:
                lDecreaseColor = 0x3200000;
                break;
            case 7:
                lDecreaseColor = 0x7200000;
                break;
            case 8:
                lDecreaseColor = 0x7300000;
                break;
            default:
                break;
            }

            if (isMain) {
                m_pBean->scan_mode = lDecreaseColor;
            }
            else {
                m_pBean->separate_file_scan_mode = lDecreaseColor;
            }
        }

        /// <summary>
        /// Either derives the native compression from the current file type (when
        /// isDecreaseColorNone is set) or maps an explicit code through a table. The result goes to
        /// the main or sub flag.
        /// </summary>
        private unsafe void SetCompressionTypeProperty(Int16 nCompressionType, bool isDecreaseColorNone, bool isMain)
        {
            if (isDecreaseColorNone) {
                if (isMain) {
                    // Reads the file type already stored in the bean, so the file format must be
                    // set before this call for the choice to reflect it.
                    int iFileTypeID = m_pBean->data_format_type;
                    // Only file types 35100 and 35111 with code 0 get 1. Every other combination
                    // gets 819; for example, 35102 with code 0 gives 819, which reads back as 10.
                    if ((iFileTypeID == 35100 || iFileTypeID == 35111) && nCompressionType == 0) {
                        m_pBean->decreace_color_depth_flag = 1;
                    }
                    else {
                        m_pBean->decreace_color_depth_flag = 819;
                    }
                }
                else {
                    int iFileTypeID = m_pBean->data_format_type_sub;
                    if ((iFileTypeID == 35100 || iFileTypeID == 35111) && nCompressionType == 0) {
                        m_pBean->decreace_color_depth_sub_flag = 1;
                    }
                    else {
                        m_pBean->decreace_color_depth_sub_flag = 819;
                    }
                }
            }
            else {
                int lCompressionValue;
                // Codes 1 to 10 map to native values; for example, 4 becomes 34661 and 10 becomes
                // 819. Anything else, including 0, stores 1, which GetCompressionTypeProperty
                // reads back as 0.
                switch (nCompressionType) {
                case 0x00000001:
                    lCompressionValue = 4;
                    break;
                case 0x00000002:
                    lCompressionValue = 2;
                    break;
                case 0x00000003:
                    lCompressionValue = 3;
                    break;
                case 0x00000004:
                    lCompressionValue = 34661;
                    break;
                case 0x00000005:
                    lCompressionValue = 5;
                    break;
                case 0x00000006:
                    lCompressionValue = 32773;
                    break;
                case 0x00000007:
                    lCompressionValue = 6;
                    break;
                case 0x00000008:
                    lCompressionValue = 50015;
                    break;
                case 0x00000009:
                    lCompressionValue = 50016;
                    break;
                case 0x0000000A:
                    lCompressionValue = 819;
                    break;
                default:
                    lCompressionValue = 1;
                    break;
                }

                if (isMain) {
                    m_pBean->decreace_color_depth_flag = lCompressionValue;
                }
                else {
                    m_pBean->decreace_color_depth_sub_flag = lCompressionValue;
                }
            }
        }

        private unsafe void SetJpegQualityProperty(Int16 nJpegQuality)
        {
            m_pBean->jpeg_quality = nJpegQuality;
        }

        /// <summary>
        /// Each case writes all four flags, so picking one type clears the rest. Types 1 to 5 set
        /// punch, same-job, patch code, double feed, and patch code with same-job, and any other
        /// value clears all four. GetJobSeparationType reverses this mapping.
        /// </summary>
        private unsafe void SetJobSeparatorProperty(Int16 nJobSeparationType)
        {
            switch (nJobSeparationType) {
            case 1:
                m_pBean->punch_onoff = 1;
                m_pBean->patch_code_sheet = 0;
                m_pBean->same_job_check = 0;
                m_pBean->double_feed_onoff = 0;
                break;
            case 2:
                m_pBean->punch_onoff = 0;
                m_pBean->patch_code_sheet = 0;
                m_pBean->same_job_check = 1;
                m_pBean->double_feed_onoff = 0;
                break;
            case 3:
                m_pBean->punch_onoff = 0;
                m_pBean->patch_code_sheet = 1;
                m_pBean->same_job_check = 0;
                m_pBean->double_feed_onoff = 0;
                break;
            case 4:
                m_pBean->punch_onoff = 0;
                m_pBean->patch_code_sheet = 0;
                m_pBean->same_job_check = 0;
                m_pBean->double_feed_onoff = 1;
                break;
            case 5:
                m_pBean->punch_onoff = 0;
                m_pBean->patch_code_sheet = 1;
                m_pBean->same_job_check = 1;
                m_pBean->double_feed_onoff = 0;
                break;
            default:
                m_pBean->punch_onoff = 0;
                m_pBean->patch_code_sheet = 0;
                m_pBean->same_job_check = 0;
                m_pBean->double_feed_onoff = 0;
                break;
            }
        }

        /// <summary>
        /// Codes 1 to 5 enable ext_app with effects 2, 4, 3, 6 and 7. Any other code turns ext_app
        /// off and leaves ext_effect as it was, which GetLinkingType ignores while ext_app is 0.
        /// </summary>
        private unsafe void SetLinkingTypeProperty(Int16 nLinkingType)
        {
            switch (nLinkingType) {
            case 1:
                m_pBean->ext_app = 1;
                m_pBean->ext_effect = 2;
                break;
            case 2:
                m_pBean->ext_app = 1;
                m_pBean->ext_effect = 4;
                break;
            case 3:
                m_pBean->ext_app = 1;
                m_pBean->ext_effect = 3;
                break;
            case 4:
                m_pBean->ext_app = 1;
                m_pBean->ext_effect = 6;
                break;
            case 5:
                m_pBean->ext_app = 1;
                m_pBean->ext_effect = 7;
                break;
            default:
                m_pBean->ext_app = 0;
                break;
            }
        }

        /// <summary>
        /// Same file-type table as GetFileFormat, taking the raw ID as an argument.
        /// </summary>
        private Int16 GetFileFormatProperty(int iFileFormat)
        {
            switch (iFileFormat) {
            case 35100:
                return 1;
            case 35111:
                return 2;
            case 35101:
                return 3;
            case 35102:
                return 4;
            case 35110:
                return 5;
            case 35103:
                return 6;
            case 35113:
                return 7;
            case 35112:
                return 8;
            default:
                return 0;
            }
        }

        /// <summary>
        /// Inverse of the SetColorFormat table. 2748 and any other unlisted value give 0.
        /// </summary>
        private Int16 GetColorFormatProperty(int iColorFormat) {
            switch (iColorFormat) {
            case 0x00000000:
                return 1;
            case 0x01000000:
                return 2;
            case 0x02000000:
                return 3;
            case 0x03000000:
                return 4;
            case 0x07000000:
                return 5;
            case 0x03200000:
                return 6;
            case 0x07200000:
                return 7;
            case 0x07300000:
                return 8;
            default:
                return 0;
            }
        }

        /// <summary>
        /// Inverse of the explicit compression table. Native 1 is not listed, so it gives 0.
        /// </summary>
        private Int16 GetCompressionTypeProperty(int iCompressionType) {
            switch (iCompressionType) {
            case 4:
                return 1;
            case 2:
                return 2;
            case 3:
                return 3;
            case 34661:
                return 4;
            case 5:
                return 5;
            case 32773:
                return 6;
            case 6:
                return 7;
            case 50015:
                return 8;
            case 50016:
                return 9;
            case 819:
                return 10;
            default:
                return 0;
            }
        }

        /// <summary>
        /// Converts a stored barcode edge back to the caller's unit, choosing the conversion by
        /// zone_ocr_scan_unit rather than scan_unit.
        /// </summary>
        private unsafe double GetBarcodeDetectRangePos(double dBarcodeDetectRangePos) {
            switch (m_pBean->zone_ocr_scan_unit) {
            case 1:
                // For unit 1 the value is multiplied back by 25.4 only when reserve2 is at least
                // 1800 and batch_bean.side is nonzero. Otherwise it is returned as stored, so 2.0
                // stays 2.0.
                if (m_pBean->reserve2 >= 1800 && m_pBean->batch_bean.side != 0) {
                    return dBarcodeDetectRangePos * 25.4;
                }
                return dBarcodeDetectRangePos;
            case 2:
                // Unit 2 multiplies by the barcode resolution, so 2.0 at 300 returns 600.
                return m_pBean->barcode_ocr_roi_resolution * dBarcodeDetectRangePos;
            default:
                return dBarcodeDetectRangePos;
            }
        }

        /// <summary>
        /// Turns a stored pixel edge back into the unit chosen by zone_ocr_scan_unit. Unit 0 gives
        /// inches (450 at 300 gives 1.5), unit 1 gives millimetres (300 at 300 gives 25.4), and any
        /// other unit returns the pixels unchanged.
        /// </summary>
        private unsafe double GetZoneOcrRectPos(int lZoneOcrRectPos) {
            double dZoneOcrRectPos;
            int iZoneResolution = m_pBean->zone_ocr_resolution;
            switch (m_pBean->zone_ocr_scan_unit) {
            case 0:
                // A zero resolution yields 0 instead of dividing by zero; unit 1 below does the
                // same.
                if (iZoneResolution == 0) {
                    dZoneOcrRectPos = 0;
                }
                else {
                    dZoneOcrRectPos = (double)lZoneOcrRectPos / (double)iZoneResolution;
                }
                break;
            case 1:
                if (iZoneResolution == 0) {
                    dZoneOcrRectPos = 0;
                }
                else {
                    dZoneOcrRectPos = lZoneOcrRectPos * 25.4 / iZoneResolution;
                }
                break;
            default:
                dZoneOcrRectPos = lZoneOcrRectPos;
                break;
            }

            return dZoneOcrRectPos;
        }

        /// <summary>
        /// Follows the usual dispose pattern: it releases through Dispose(true) and then tells the
        /// runtime the finalizer need not run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
