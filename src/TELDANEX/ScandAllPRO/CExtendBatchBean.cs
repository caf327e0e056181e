/*
 * Describes one batch profile as sequential native memory, with the scanner settings and name in a
 * nested CBatchBean and the two file-naming rules in nested CFileNameBean members.
 * Native.LoadBatchBean zeroes the whole struct, then finds each "member=value" line's target by
 * field name and Marshal.OffsetOf, so renaming, reordering or retyping a member changes both the
 * profile-file key and every offset after it. Native.ReleaseBatchBean walks the same fields
 * recursively to free each StringHandle, and Native.Scan reads write_mode and
 * mark_multi_feed_page.
 */
using System.Runtime.InteropServices;
using ATL;

namespace TELDANEX.ScandAllPRO
{
	/// <summary>
	/// One batch profile of the scanning application, as its engine holds it in native memory.
	/// Text members are string handles; flags are ints, 0 for off.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct CExtendBatchBean
	{
		/// <summary>
		/// Profile files reach its members with dotted keys such as batch_bean.resolution; a line
		/// naming the whole struct, or an unknown member at any level, ends with no matching type
		/// and is skipped.
		/// </summary>
		public CBatchBean batch_bean;

		public int scan_mode;

		public int separate_file_scan_mode;

		public int BitDepInit_JugdeScaner_type;

		public int scan_unit;

		/// <summary>
		/// Parsed with the invariant culture, so a profile must write 12.5 and not 12,5; text that
		/// fails to parse throws.
		/// </summary>
		public double scan_area_top;

		public double scan_area_bottom;

		public double scan_area_left;

		public double scan_area_right;

		public int save_file_flag;

		public int create_temporary_file_off_flag;

		public int create_sub_folder_after_split_flag;

		/// <summary>
		/// Starts as the empty handle after zeroing, which GetString reads as an empty string; a
		/// profile line replaces it through SetString, releasing the old text first.
		/// </summary>
		public StringHandle folder_name;

		public StringHandle folder_name_sub;

		public int data_format_type;

		public int data_color_format;

		public int save_multi_page_onoff;

		public StringHandle extract_file_name;

		public int decreace_color_depth_flag;

		public int data_format_type_sub;

		public int data_color_format_sub;

		public int save_multi_page_sub_onoff;

		public StringHandle extract_file_name_sub;

		public int decreace_color_depth_sub_flag;

		/// <summary>
		/// A short, so short.Parse throws on a profile value beyond 32767, such as 40000.
		/// </summary>
		public short jpeg_quality;

		/// <summary>
		/// Keys go one level deeper, as file_name.str1 or file_name.dc_min_digit.
		/// </summary>
		public CFileNameBean file_name;

		public CFileNameBean file_name_sub;

		/// <summary>
		/// When nonzero, a feeder sheet "multifeed" gives its page mark state 1; otherwise every
		/// scanned page starts unmarked.
		/// </summary>
		public int mark_multi_feed_page;

		public int mark_automatic_image_quality_failure_page;

		public int output_job_separator_page_flag;

		public int punch_onoff;

		public int patch_code_sheet;

		public int same_job_check;

		public int double_feed_onoff;

		public short job_separator_sheet_detection_number;

		public int delete_current_page_code;

		public int delete_next_page_code;

		public int delete_current_page_barcode;

		public int delete_next_page_barcode;

		public int delete_job_separator_page_flag;

		public int user_zone_flag;

		public int barcode_ocr_flag;

		public int barcode_ocr_mode;

		public int barcode_ocr_roi_onoff;

		public int barcode_ocr_roi_resolution;

		public int reserve2;

		public int zone_ocr_flag;

		public int zone_ocr_roi_onoff;

		public int zone_ocr_language;

		public int zone_ocr_resolution;

		public int zone_ocr_top;

		public int zone_ocr_bottom;

		public int zone_ocr_left;

		public int zone_ocr_right;

		public short zone_ocr_scan_unit;

		public int multi_area_ocr_flag;

		public int output_zone_index;

		public StringHandle output_apart;

		public StringHandle fileter_exec_name;

		public int ext_app;

		public int ext_effect;

		public int delete_link_after_transfer_flag;

		public int mail_check_on;

		public int mail_check_on_size;

		public StringHandle ftp_host_name;

		public int ftp_port_number;

		public StringHandle ftp_dest_folder;

		public StringHandle ftp_user;

		public StringHandle ftp_password;

		public int ftp_anonymous_onoff;

		public int ftp_connect;

		public StringHandle ftp_proxy;

		public StringHandle ftp_donot_use_proxy;

		public int ftp_change_time_onoff;

		public int ftp_session_time;

		public int ftp_transfer_time;

		public int ftp_ow;

		public StringHandle AppPath;

		public StringHandle AppPara;

		public int use_twain_data_source;

		public StringHandle apl_sps_host;

		public StringHandle apl_sps_user;

		public StringHandle apl_sps_password;

		public StringHandle apl_sps_site;

		public StringHandle apl_sps_folder;

		public int apl_sps_checkin;

		public StringHandle apl_sps_comment;

		public int apl_sps_pubdoc;

		public StringHandle apl_sps_title;

		public StringHandle apl_sps_desc;

		public StringHandle apl_sps_keys;

		public int apl_sps_ow;

		public int pdf_quality;

		public int pdf_highcom_flag;

		public int pdf_ocr;

		public int pdf_language;

		public int pdf_one_page;

		public int pdf_password;

		public int pdf_passwd_type;

		public StringHandle pdf_passwd;

		public int output_application_flag;

		public StringHandle output_application_filter_name;

		public int output_application_file_kind;

		public int output_appilcation_flag;

		public int print_header_page_num_flag;

		public int print_header_scan_date_flag;

		public int print_page_format_type;

		public int print_header_center_flag;

		public int scan_continue_flag;

		/// <summary>
		/// Scan appends for 2 and overwrites from pageIndex for 4. Any other value, including the 0
		/// a profile leaves by omitting it, needs pageIndex inside the document and inserts there.
		/// With 4, pages past the document's end are inserted rather than overwritten.
		/// </summary>
		public int write_mode;

		public int ocr_log_confirm_flag;
	}

	/// <summary>
	/// The profile's name and the scanner settings. paper_size and paper_supply hold the driver's
	/// values that SetPaperSize and SetPaperSupply look up.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct CBatchBean
	{
		/// <summary>
		/// LoadBatchBean sets this to the requested profile name after reading the file, so a name
		/// line in the file never survives. DeleteBatchBean uses it to find the file to delete.
		/// </summary>
		public StringHandle name;

		public short scan_type;

		public int pixel_type;

		public short resolution;

		public int side;

		public StringHandle separator;

		public int paper_size;

		public int paper_supply;
	}

	/// <summary>
	/// The naming rule of the main or sub output files: the flag that turns it on, then the members of
	/// CNameSchemaCli in its order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct CFileNameBean
	{
		public int chg_file_name_flag;

		public short idx_doc_counter;

		public short idx_sep_folder;

		public short idx_str1;

		public short idx_str2;

		public short idx_str3;

		public short idx_str4;

		public short idx_date_time;

		public short idx_page_counter;

		public short idx_separator;

		public short idx_recognize_barcode;

		public short idx_zone_ocr;

		public short idx_stream_counter;

		public short idx_page_side;

		public int dc_starting_value;

		public int dc_min_digit;

		public int dc_starting_value_auto_update;

		public int pc_starting_value;

		public int pc_min_digit;

		public int pc_starting_value_auto_update;

		public int pc_linking_imprinter;

		public int pc_starting_value_digits_fix;

		public short dt_format;

		public short dt_separator;

		public int dt_add_time;

		public StringHandle str1;

		public StringHandle str2;

		public StringHandle str3;

		public StringHandle str4;

		public StringHandle file_name;
	}
}
