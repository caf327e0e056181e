/*
 * Wraps one native batch profile, a CExtendBatchBean that each instance allocates, and turns the
 * public codes and settings into writes on its fields. Static state built once holds three
 * code-to-value tables ending in code 0, which the paper setters search one entry at a time; a
 * code not in a table leaves the bean untouched. The constructor loads the bean, and the setters
 * and getters change it in place. DoScan overrides three flags only for the length of the native
 * scan. Dispose or the finalizer releases the bean and sets m_pBean to null, after which any
 * member that dereferences it must not be called.
 */
using System;

namespace TELDANEX.ScandAllPRO
{
    public partial class CScandAllApiCli
    {
        /// <summary>
        /// Sets up the paper maps and the filter plugin names once. Paper sizes 1 to 10 are A3, A4,
        /// A5, A6, B4 (ISO), B5 (JIS), Letter, Legal, Ledger and Executive: TWAIN's supported-size
        /// values, and for ISIS width * 1000 + height in millimetres. Paper supplies 1 to 4 are the
        /// flatbed, the feeder's front, its back and both sides.
        /// </summary>
        static unsafe CScandAllApiCli()
        {
            // Entries keep argument order, so code 2 finds the second value, 1, and
            // SetPaperSizeProperty(2, true) stores 1 in paper_size.
            m_mapPaperSizeTwain = NewPaperMap(11, 1, 5, 13, 6, 2, 3, 4, 9, 10);
            // Example: code 2 gives 210297, which is width 210 and height 297.
            m_mapPaperSizeISIS = NewPaperMap(297420, 210297, 148210, 105148, 250353, 182257, 216279, 216356, 279432, 184267);
            // Codes 1 to 4 map to 0 to 3, so the stored supply is the code minus one. A value of 0
            // is allowed because the end of a table is marked by its code, not its value.
            m_mapPaperSupply = NewPaperMap(0, 1, 2, 3);

            m_strPluginCorrectionName = "Correction";
            m_strPluginFrameName = "Frame";
            m_strPluginInvertName = "Invert";
            m_strPluginLeftRightName = "LeftRight";
            m_strPluginUpsideDownName = "UpsideDown";
        }

        /// <summary>
        /// Opens the batch profile of that name. A name with no profile gives every value empty.
        /// </summary>
        public unsafe CScandAllApiCli(string strBatchName)
        {
            // The bean is native memory that this instance owns until Dispose frees it.
            // LoadBatchBean fills it from the profile named strBatchName.
            m_pBean = (CExtendBatchBean*)Module1.AllocateMemory((uint)sizeof(CExtendBatchBean));
            // The string stays pinned only for the LoadBatchBean call, and a null strBatchName
            // becomes a null pointer.
            fixed (char* pszBatchName = strBatchName)
            {
                Native.LoadBatchBean(m_pBean, pszBatchName);
            }
        }

        ~CScandAllApiCli()
        {
            // Passes false because the finalizer runs on the finalizer thread. The null check in
            // Dispose makes this call do nothing if the bean was already released.
            Dispose(false);
        }

        /// <summary>
        /// Releases the bean's strings and the bean, once.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            // m_pBean is set to null after freeing, so any later call, from the finalizer or not,
            // skips the release.
            if (m_pBean != null)
            {
                // The bean's strings are released while its block is still allocated. Freeing the
                // block first would leave ReleaseBatchBean with freed memory.
                Native.ReleaseBatchBean(m_pBean);
                Module1.FreeMemory(m_pBean);
                m_pBean = null;
            }
        }

        /// <summary>
        /// Codes 1 upward in order, ending with code 0.
        /// </summary>
        private static unsafe PaperMapEntry* NewPaperMap(params int[] values)
        {
            // One extra slot holds the terminator, so ten values take eleven entries.
            PaperMapEntry* pMap = (PaperMapEntry*)Module1.AllocateMemory((uint)((values.Length + 1) * sizeof(PaperMapEntry)));
            for (int i = 0; i < values.Length; i++)
            {
                // Codes start at 1 because FindPaperMapEntry stops at code 0, so an entry with
                // code 0 could never be found.
                pMap[i].m_nCode = (short)(i + 1);
                pMap[i].m_iValue = values[i];
            }
            pMap[values.Length].m_nCode = 0;
            return pMap;
        }

        private static unsafe PaperMapEntry* FindPaperMapEntry(PaperMapEntry* pMap, short nCode)
        {
            // The walk stops at the terminator before comparing it. A search for code 0, or for
            // any absent code such as 11 in the ten-entry size tables, returns null.
            for (; pMap->m_nCode != 0; pMap++)
            {
                if (pMap->m_nCode == nCode)
                {
                    return pMap;
                }
            }
            return null;
        }

        /// <summary>
        /// bDriverType true means TWAIN, as in SetDoUseTwain.
        /// </summary>
        private unsafe void SetPaperSizeProperty(short nPaperSize, bool bDriverType)
        {
            // Only bDriverType chooses the table, so code 2 stores 1 for TWAIN but 210297 for
            // ISIS.
            PaperMapEntry* pEntry = FindPaperMapEntry(bDriverType ? m_mapPaperSizeTwain : m_mapPaperSizeISIS, nPaperSize);
            // An unknown code leaves paper_size as it was.
            if (pEntry != null)
            {
                m_pBean->batch_bean.paper_size = pEntry->m_iValue;
            }
        }

        /// <summary>
        /// The status is kept for DoScan.
        /// </summary>
        private unsafe void SetPaperSupplyProperty(short nPaperSupply, short nPaperSupplyStatus)
        {
            PaperMapEntry* pEntry = FindPaperMapEntry(m_mapPaperSupply, nPaperSupply);
            if (pEntry != null)
            {
                m_pBean->batch_bean.paper_supply = pEntry->m_iValue;
                // The status is stored only for a known supply code, so an unknown code keeps both
                // the earlier supply and the earlier status for DoScan.
                m_nPaperSupplyStatus = nPaperSupplyStatus;
            }
        }

        private unsafe void SetFolderNameProperty(string strFolderName, bool isMain)
        {
            fixed (char* pszFolderName = strFolderName)
            {
                // isMain chooses between the main and the sub folder field, and the string stays
                // pinned only for the call.
                Native.SetString(isMain ? &m_pBean->folder_name : &m_pBean->folder_name_sub, pszFolderName);
            }
        }

        /// <summary>
        /// Maps public codes 1 to 8 onto the file type IDs that GetFileFormat reads back, with the
        /// packaging (1 for a multipage file), the multipage flag and the extension of each. An
        /// unknown code changes nothing.
        /// </summary>
        private unsafe void SetFileFormatProperty(Int16 nFileFormat, bool isMain)
        {
            int iFileTypeID;
            string strExt;
            switch (nFileFormat) {
            case 1:
                iFileTypeID = 35100;
                strExt = "tif";
                break;
            case 2:
                iFileTypeID = 35111;
                strExt = "tif";
                break;
            case 3:
                iFileTypeID = 35101;
                strExt = "bmp";
                break;
            case 4:
                iFileTypeID = 35102;
                strExt = "jpg";
                break;
            case 5:
                iFileTypeID = 35110;
                strExt = "pdf";
                break;
            case 6:
                iFileTypeID = 35103;
                strExt = "png";
                break;
            case 7:
                iFileTypeID = 35113;
                strExt = "pdf";
                break;
            case 8:
                iFileTypeID = 35112;
                strExt = "xps";
                break;
            default:
                return;
            }

            // The IDs from 35110 up are the multipage formats.
            bool bSaveMultipage = iFileTypeID >= 35110;
            fixed (char* pszExt = strExt)
            {
                // Example: code 5 gives ID 35110, which is at least 35110, so it is multipage with
                // packaging 1 and "pdf". Code 1 gives ID 35100, so it is a single page with
                // packaging 0.
                SetFileFormatProperty(isMain, bSaveMultipage ? 1 : 0, iFileTypeID, bSaveMultipage, pszExt);
            }
        }

        private unsafe void SetFileNameProperty(bool isMain, bool doUseNameRule, CNameSchemaCli cNameSchemaCli)
        {
            // GetFileNameProperty reads back exactly this set of fields, so a field added here
            // must be added there too.
            CFileNameBean* pFileName = isMain ? &m_pBean->file_name : &m_pBean->file_name_sub;
            // Booleans go in through ConvertFormBoolToInt and come back through a test for != 0,
            // so any nonzero stored value reads as true.
            pFileName->chg_file_name_flag = ConvertFormBoolToInt(doUseNameRule);
            pFileName->idx_doc_counter = cNameSchemaCli.m_nIdxDocCounter;
            pFileName->idx_sep_folder = cNameSchemaCli.m_nIdxSepFolder;
            pFileName->idx_str1 = cNameSchemaCli.m_nIdxStr1;
            pFileName->idx_str2 = cNameSchemaCli.m_nIdxStr2;
            pFileName->idx_str3 = cNameSchemaCli.m_nIdxStr3;
            pFileName->idx_str4 = cNameSchemaCli.m_nIdxStr4;
            pFileName->idx_date_time = cNameSchemaCli.m_nIdxDateTime;
            pFileName->idx_page_counter = cNameSchemaCli.m_nIdxPageCounter;
            pFileName->idx_separator = cNameSchemaCli.m_nIdxSeparator;
            pFileName->idx_recognize_barcode = cNameSchemaCli.m_nIdxRecognizeBarcode;
            pFileName->idx_zone_ocr = cNameSchemaCli.m_nIdxZoneOcr;
            pFileName->idx_stream_counter = cNameSchemaCli.m_nIdxStreamCounter;
            pFileName->idx_page_side = cNameSchemaCli.m_nIdxPageSide;
            pFileName->dc_starting_value = cNameSchemaCli.m_iDcStartingValue;
            pFileName->dc_min_digit = cNameSchemaCli.m_iDcMinDigit;
            pFileName->dc_starting_value_auto_update = ConvertFormBoolToInt(cNameSchemaCli.m_bDcStartingValueAutoUpdate);
            pFileName->pc_starting_value = cNameSchemaCli.m_iPcStartingValue;
            pFileName->pc_min_digit = cNameSchemaCli.m_iPcMinDigit;
            pFileName->pc_starting_value_auto_update = ConvertFormBoolToInt(cNameSchemaCli.m_bPcStartingValueAutoUpdate);
            pFileName->pc_linking_imprinter = ConvertFormBoolToInt(cNameSchemaCli.m_bPcLinkingImprinter);
            pFileName->pc_starting_value_digits_fix = ConvertFormBoolToInt(cNameSchemaCli.m_bPcStartingValueDigitsFix);
            pFileName->dt_format = cNameSchemaCli.m_nDtFormat;
            pFileName->dt_separator = cNameSchemaCli.m_nDtSeparator;
            pFileName->dt_add_time = ConvertFormBoolToInt(cNameSchemaCli.m_bDtAddTime);
            // All five strings stay pinned across the five SetString calls, and a null string
            // becomes a null pointer.
            fixed (char* pszStr1 = cNameSchemaCli.m_strStr1, pszStr2 = cNameSchemaCli.m_strStr2,
                pszStr3 = cNameSchemaCli.m_strStr3, pszStr4 = cNameSchemaCli.m_strStr4,
                pszFileName = cNameSchemaCli.m_strFileName)
            {
                Native.SetString(&pFileName->str1, pszStr1);
                Native.SetString(&pFileName->str2, pszStr2);
                Native.SetString(&pFileName->str3, pszStr3);
                Native.SetString(&pFileName->str4, pszStr4);
                Native.SetString(&pFileName->file_name, pszFileName);
            }
        }

        private unsafe CNameSchemaCli GetFileNameProperty(bool isMain)
        {
            // isMain chooses the main or the sub record, the same choice SetFileNameProperty
            // makes.
            CFileNameBean* pFileName = isMain ? &m_pBean->file_name : &m_pBean->file_name_sub;
            CNameSchemaCli cNameSchemaCli = new CNameSchemaCli();
            cNameSchemaCli.m_nIdxDocCounter = pFileName->idx_doc_counter;
            cNameSchemaCli.m_nIdxSepFolder = pFileName->idx_sep_folder;
            cNameSchemaCli.m_nIdxStr1 = pFileName->idx_str1;
            cNameSchemaCli.m_nIdxStr2 = pFileName->idx_str2;
            cNameSchemaCli.m_nIdxStr3 = pFileName->idx_str3;
            cNameSchemaCli.m_nIdxStr4 = pFileName->idx_str4;
            cNameSchemaCli.m_nIdxDateTime = pFileName->idx_date_time;
            cNameSchemaCli.m_nIdxPageCounter = pFileName->idx_page_counter;
            cNameSchemaCli.m_nIdxSeparator = pFileName->idx_separator;
            cNameSchemaCli.m_nIdxRecognizeBarcode = pFileName->idx_recognize_barcode;
            cNameSchemaCli.m_nIdxZoneOcr = pFileName->idx_zone_ocr;
            cNameSchemaCli.m_nIdxStreamCounter = pFileName->idx_stream_counter;
            cNameSchemaCli.m_nIdxPageSide = pFileName->idx_page_side;
            cNameSchemaCli.m_iDcStartingValue = pFileName->dc_starting_value;
            cNameSchemaCli.m_iDcMinDigit = pFileName->dc_min_digit;
            cNameSchemaCli.m_bDcStartingValueAutoUpdate = pFileName->dc_starting_value_auto_update != 0;
            cNameSchemaCli.m_iPcStartingValue = pFileName->pc_starting_value;
            cNameSchemaCli.m_iPcMinDigit = pFileName->pc_min_digit;
            cNameSchemaCli.m_bPcStartingValueAutoUpdate = pFileName->pc_starting_value_auto_update != 0;
            cNameSchemaCli.m_bPcLinkingImprinter = pFileName->pc_linking_imprinter != 0;
            cNameSchemaCli.m_bPcStartingValueDigitsFix = pFileName->pc_starting_value_digits_fix != 0;
            cNameSchemaCli.m_nDtFormat = pFileName->dt_format;
            cNameSchemaCli.m_nDtSeparator = pFileName->dt_separator;
            cNameSchemaCli.m_bDtAddTime = pFileName->dt_add_time != 0;
            // new string copies the characters that GetString points to, so the schema holds its
            // own managed text.
            cNameSchemaCli.m_strStr1 = new string(Native.GetString(&pFileName->str1));
            cNameSchemaCli.m_strStr2 = new string(Native.GetString(&pFileName->str2));
            cNameSchemaCli.m_strStr3 = new string(Native.GetString(&pFileName->str3));
            cNameSchemaCli.m_strStr4 = new string(Native.GetString(&pFileName->str4));
            cNameSchemaCli.m_strFileName = new string(Native.GetString(&pFileName->file_name));
            return cNameSchemaCli;
        }

        /// <summary>
        /// The bits that the IsBarcodeType getters test. PDF417 and QR Code also set 0x40000000,
        /// which the one-dimensional getters require clear; Code 128 has 0x4 of its own.
        /// </summary>
        private unsafe void SetJobSeparationBarcodeDetectType(bool isBarcodeTypeUpcEanJan, bool isBarcodeTypeCode39,
            bool isBarcodeTypeCode128, bool isBarcodeTypeCodabar, bool isBarcodeTypeITF,
            bool isBarcodeTypePDF417, bool isBarcodeTypeQRCode)
        {
            // The whole mode is overwritten, so all flags false stores 0 and no earlier bit
            // survives. Example: Code 39 plus QR Code gives 0x2 | 0x40000000 | 0x2000 =
            // 0x40002002.
            int iBarcodeType = 0;
            if (isBarcodeTypeUpcEanJan) {
                // This one flag sets four bits, together 0x1B0.
                iBarcodeType |= 0x10 | 0x20 | 0x80 | 0x100;
            }
            if (isBarcodeTypeCode39) {
                iBarcodeType |= 0x2;
            }
            if (isBarcodeTypeCode128) {
                iBarcodeType |= 0x4;
            }
            if (isBarcodeTypeCodabar) {
                iBarcodeType |= 0x8;
            }
            if (isBarcodeTypeITF) {
                iBarcodeType |= 0x1;
            }
            if (isBarcodeTypePDF417) {
                iBarcodeType |= 0x40000000 | 0x800;
            }
            if (isBarcodeTypeQRCode) {
                iBarcodeType |= 0x40000000 | 0x2000;
            }
            m_pBean->barcode_ocr_mode = iBarcodeType;
        }

        /// <summary>
        /// Scans with continuing and OCR log confirmation off and the write mode given (2 add, 3
        /// insert, 4 replace), then puts the three settings back. Returns the number of pages that
        /// the scan put into the document.
        /// </summary>
        private unsafe int DoScan(int pageIndex, IntPtr ipHwnd, int mode)
        {
            // The previous values are saved in instance fields so they can be put back once Scan
            // returns.
            m_bScanContinueBackUp = m_pBean->scan_continue_flag;
            m_iWriteModeBackUp = m_pBean->write_mode;
            m_bOcrLogConfirmBackUp = m_pBean->ocr_log_confirm_flag;
            m_pBean->scan_continue_flag = 0;
            m_pBean->write_mode = mode;
            m_pBean->ocr_log_confirm_flag = 0;

            // m_nPaperSupplyStatus is the status last stored by SetPaperSupplyProperty for a known
            // supply code. m_bBatchScanNotShowImage is passed on unchanged.
            int iScanned = Native.Scan(m_pBean, pageIndex, ipHwnd, m_bBatchScanNotShowImage, m_nPaperSupplyStatus);

            // Putting the saved values back leaves the bean with the same three settings it had on
            // entry.
            m_pBean->scan_continue_flag = m_bScanContinueBackUp;
            m_pBean->write_mode = m_iWriteModeBackUp;
            m_pBean->ocr_log_confirm_flag = m_bOcrLogConfirmBackUp;
            return iScanned;
        }

        private int DelMark(int pageIndex, bool bOnePage)
        {
            // Passes straight through to the native call, with no bean involved.
            return Native.DelMark(pageIndex, bOnePage);
        }
    }
}
