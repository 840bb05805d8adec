/*
 * Maps a chip identifier value to a part-name string through one static lookup per chip family,
 * and resets the form's connection state on disconnect. Each lookup first writes
 * ShareParameter.FlashBlockSize (65536 in the 435 and 437 lookups, 0 in the rest), a few matches
 * also set ShareParameter.FlashSectorSize, and every lookup returns string.Empty for an unlisted
 * value. The same number can map to different names in different lookups, so the caller must pick
 * the family before asking for the name. DisConnectOperation runs on the UI thread, clears the
 * memory grid, shows a status message and then either downgrades or fully clears the shared
 * connection state.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace MivoNia
{
	public partial class MainFunctionForm : Form
	{
		/// <summary>
		/// Resets UI and shared connection state after a disconnect. displayinfo picks the status
		/// message (0, 1 or 2; any other value shows none). disFlag picks how much is torn down: 1
		/// drops only the target chip, 2 drops only the BLE target, and any other value closes the
		/// probe link and clears everything.
		/// </summary>
		private void DisConnectOperation(int displayinfo, bool threadRefeshFlag = false, int disFlag = 0)
		{
			// Invoke blocks until the re-entered call has finished on the UI thread, so the form
			// is already reset when the caller continues; the early return keeps the body from
			// also running on the calling thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => this.DisConnectOperation(displayinfo, threadRefeshFlag, disFlag)));
				return;
			}
			// With threadRefeshFlag set, the grid and group title are cleared through the
			// SetMemoryInfo1 helpers instead of the controls being touched directly here.
			if (threadRefeshFlag)
			{
				this.SetMemoryInfo1_table(null);
				this.SetMemoryInfo1_groupInfo(string.Empty);
			}
			else if (this.dataGridView_memo1.Rows.Count > 1)
			{
				// The cast requires the grid's DataSource to be a DataTable. Its rows and columns
				// are cleared and the same table is assigned back as DataSource. This runs only
				// when the grid has more than one row, so a grid with zero or one row keeps its
				// contents and group title.
				DataTable dataTable = (DataTable)this.dataGridView_memo1.DataSource;
				dataTable.Rows.Clear();
				dataTable.Columns.Clear();
				this.dataGridView_memo1.DataSource = dataTable;
				this.groupBox_memo1.Text = string.Empty;
			}
			// Each text is fetched by key from CInfoStringName and shown with OprationInfoDisplay;
			// a displayinfo outside 0 to 2 skips the message, but the state reset below still
			// runs.
			if (displayinfo == 0)
			{
				this.OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Opration_Info"), true);
			}
			else if (displayinfo == 1)
			{
				this.OprationInfoDisplay(CInfoStringName.GetInfoString("Device_Connect_failed_Info"), true);
			}
			else if (displayinfo == 2)
			{
				this.OprationInfoDisplay(CInfoStringName.GetInfoString("Jlinkchange_DisConnect_Opration_Info"), true);
			}
			// disFlag 1 forgets the detected chip: the serial marker becomes AT32ErrorMCU2 and the
			// name, flash size, RAM size and device text box are cleared, while the probe link may
			// stay up.
			if (disFlag == 1)
			{
				ShareParameter.AT32DeviceSerial = MCUSERIALS.AT32ErrorMCU2;
				ShareParameter.AT32Device = string.Empty;
				ShareParameter.FlashSize = string.Empty;
				ShareParameter.RAMSize = string.Empty;
				this.textBox_DeviceInfo.Text = string.Empty;
				// Only when LinkType equals this exact string does the link stay up: the MCU part
				// is removed from the flag, so LINK_MCU_BLE_CONNECTED becomes LINK_BLE_CONNECTED
				// and LINK_MCU_CONNECTED becomes LINK_CONNECTED; any other flag value is left
				// unchanged.
				if (ShareParameter.LinkType == "AT-Link")
				{
					if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
					{
						ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_BLE_CONNECTED;
					}
					else if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
					{
						ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_CONNECTED;
					}
				}
				else
				{
					// For every other link type the flag drops straight to DISCONNECTED and the
					// connect button returns to its red connect label; this path makes no call on
					// m_LinkInterface.
					ShareParameter.m_ConnectFlag = DeviceConnectStatus.DISCONNECTED;
					this.button_connect.ForeColor = Color.Red;
					this.button_connect.Text = CInfoStringName.GetInfoString("Connect_Opration_Info");
				}
			}
			else if (disFlag == 2)
			{
				// disFlag 2 removes only the BLE part of the state: LINK_MCU_BLE_CONNECTED becomes
				// LINK_MCU_CONNECTED and LINK_BLE_CONNECTED becomes LINK_CONNECTED. Chip info and
				// the button are not touched, and other flag values stay as they are.
				if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
				{
					ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_MCU_CONNECTED;
				}
				else if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED)
				{
					ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_CONNECTED;
				}
			}
			else
			{
				// Any disFlag other than 1 or 2, including the default 0, does a full teardown.
				// The BLE target is disconnected only for the listed hardware versions and only
				// while the flag still reports a BLE connection. This check must run before the
				// flag is overwritten further down, because it reads that flag, and it runs before
				// ATLinkDisConnect.
				if ((ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_PLUS || ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10 || ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_SLT_WB415_V10 || ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_SLT_WB415_V11 || ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_EZ_BLE || ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_EZ_BLE_E) && (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED || ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED))
				{
					this.m_LinkInterface.ATLINK_DisConnect_BLETarget();
				}
				// A link handle equal to -1 skips the link disconnect and leaves the ATLINK info
				// text as it was; the shared fields below are cleared either way.
				if (this.m_LinkInterface.GetLinkHandle() != new IntPtr(-1))
				{
					this.m_LinkInterface.ATLinkDisConnect();
					this.richTextBox_ATLINKInfo.Text = string.Empty;
				}
				// Probe and target identifying fields are blanked and the flag is forced to
				// DISCONNECTED, whichever of the hardware calls above actually ran.
				ShareParameter.ATLinkAINNumber = string.Empty;
				ShareParameter.ATLinkSerialsNumber = string.Empty;
				ShareParameter.m_ConnectFlag = DeviceConnectStatus.DISCONNECTED;
				ShareParameter.AT32DeviceSerial = MCUSERIALS.AT32ErrorMCU2;
				ShareParameter.AT32Device = string.Empty;
				ShareParameter.FlashSize = string.Empty;
				ShareParameter.RAMSize = string.Empty;
				this.textBox_DeviceInfo.Text = string.Empty;
				ShareParameter.m_ConnectFlag = DeviceConnectStatus.DISCONNECTED;
				this.button_connect.ForeColor = Color.Red;
				this.button_connect.Text = CInfoStringName.GetInfoString("Connect_Opration_Info");
			}
		}

		/// <summary>
		/// Looks up a 403 family name by exact match. FlashBlockSize is zeroed before matching, so
		/// even an unknown value changes that shared setting, and any unlisted value returns
		/// string.Empty. Several keys, such as 1879376448 and 1879376709, also appear in the 403A
		/// lookup with other names.
		/// </summary>
		public static string GetAT32F403PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result = string.Empty;
			uint num = sizeType;
			switch (num)
			{
			case 1879245263u:
				result = "AT32F403CBT6";
				break;
			case 1879376448u:
				result = "AT32F403ZCT6";
				break;
			case 1879376449u:
				result = "AT32F403VCT6";
				break;
			case 1879376450u:
				result = "AT32F403RCT6";
				break;
			case 1879376451u:
				result = "AT32F403CCT6";
				break;
			case 1879376462u:
				result = "AT32F403CCU6";
				break;
			case 1879376468u:
				result = "AT32F403VCT6-V";
				break;
			case 1879376469u:
				result = "AT32F403RCT6-V";
				break;
			case 1879376470u:
				result = "AT32F403CCT6-V";
				break;
			case 1879376471u:
				result = "AT32F403CCU6-V";
				break;
			case 1879376584u:
				result = "AT32F403ZET6";
				break;
			case 1879376585u:
				result = "AT32F403VET6";
				break;
			case 1879376586u:
				result = "AT32F403RET6";
				break;
			case 1879376587u:
				result = "AT32F403CET6";
				break;
			case 1879376589u:
				result = "AT32F403CEU6";
				break;
			case 1879376708u:
				result = "AT32F403ZGT6";
				break;
			case 1879376709u:
				result = "AT32F403VGT6";
				break;
			case 1879376710u:
				result = "AT32F403RGT6";
				break;
			case 1879376711u:
				result = "AT32F403CGT6";
				break;
			case 1879376716u:
				result = "AT32F403CGU6";
				break;
			case 1879376720u:
				result = "AT32F403VGT6-V";
				break;
			case 1879376721u:
				result = "AT32F403RGT6-V";
				break;
			case 1879376722u:
				result = "AT32F403CGT6-V";
				break;
			case 1879376723u:
				result = "AT32F403CGU6-V";
				break;
			// The last three keys lie far above the rest of the table; they are matched exactly
			// like the others, and their names do not share the family prefix.
			case 4026860352u:
				result = "AR8F403CGT6";
				break;
			case 4026860355u:
				result = "SCM402F";
				break;
			case 4026860356u:
				result = "SCMLINK";
				break;
			}
			return result;
		}

		/// <summary>
		/// Exact-match lookup for the 413 family. Keys such as 1879245253 and 1879245065 also
		/// appear in the 415 lookup with different names, so the result depends on which lookup the
		/// caller chose, not on the value alone.
		/// </summary>
		public static string GetAT32F413PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result;
			switch (sizeType)
			{
			case 1879245376u:
				result = "AT32F413RCT7";
				return result;
			case 1879245249u:
				result = "AT32F413RBT7";
				return result;
			case 1879245378u:
				result = "AT32F413CCT7";
				return result;
			case 1879245251u:
				result = "AT32F413CBT7";
				return result;
			case 1879245380u:
				result = "AT32F413KCU7-4";
				return result;
			case 1879245253u:
				result = "AT32F413KBU7-4";
				return result;
			case 1879245062u:
				result = "AT32F413C8T7";
				return result;
			case 1879245383u:
				result = "AT32F413CCU7";
				return result;
			case 1879245384u:
				result = "AT32F413SCU7";
				return result;
			case 1879245258u:
				result = "AT32F413CBU7";
				return result;
			case 1879245065u:
				result = "AT32FEBKC8T7";
				return result;
			case 1879245259u:
				result = "AT32F413TBU7";
				return result;
			}
			// Reached only when no case returned; FlashBlockSize has already been zeroed.
			result = string.Empty;
			return result;
		}

		/// <summary>
		/// Lookup for the 415 family, split by range: values up to 1879245263 go through the first
		/// nested switch, values up to 1879245388 through the second, 1879245390 has its own
		/// branch, and larger values are tested against one remaining key. Any value no branch
		/// matches returns string.Empty.
		/// </summary>
		public static string GetAT32F415PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result = string.Empty;
			uint num = sizeType;
			if (num <= 1879245263u)
			{
				switch (num)
				{
				case 1879245064u:
					result = "AT32F415R8T7";
					break;
				case 1879245065u:
					result = "AT32F415C8T7";
					break;
				case 1879245066u:
					result = "AT32F415K8U7-4";
					break;
				case 1879245067u:
					result = "AT32F415R8T7-7";
					break;
				default:
					switch (num)
					{
					case 1879245252u:
						result = "AT32F415RBT7";
						break;
					case 1879245253u:
						result = "AT32F415CBT7";
						break;
					case 1879245254u:
						result = "AT32F415KBU7-4";
						break;
					case 1879245255u:
						result = "AT32F415RBT7-7";
						break;
					default:
						// 1879245263 is the only key in this branch that also sets
						// FlashSectorSize, to 1024; the other matches here leave FlashSectorSize
						// at whatever an earlier call set.
						if (num == 1879245261u)
						{
							result = "AT32F415CBU7";
						}
						else if (num == 1879245263u)
						{
							result = "AT32F415RBW";
							ShareParameter.FlashSectorSize = 1024;
						}
						break;
					}
					break;
				}
			}
			else if (num <= 1879245388u)
			{
				switch (num)
				{
				case 1879245376u:
					result = "AT32F415RCT7";
					break;
				case 1879245377u:
					result = "AT32F415CCT7";
					break;
				case 1879245378u:
					result = "AT32F415KCU7-4";
					break;
				case 1879245379u:
					result = "AT32F415RCT7-7";
					break;
				default:
					// Values that fall between the case labels, such as 1879245380, pass every
					// test here and return string.Empty.
					if (num == 1879245388u)
					{
						result = "AT32F415CCU7";
					}
					break;
				}
			}
			else if (num != 1879245390u)
			{
				// Above 1879245388 only 4026728898 and 1879245390 match, and each sets
				// FlashSectorSize, to 1024 and 2048 respectively.
				if (num == 4026728898u)
				{
					result = "KC9060";
					ShareParameter.FlashSectorSize = 1024;
				}
			}
			else
			{
				result = "AT32F415RCW";
				ShareParameter.FlashSectorSize = 2048;
			}
			return result;
		}

		/// <summary>
		/// Single-entry lookup: only 1879245392 yields a name and sets FlashSectorSize to 2048. Any
		/// other value returns string.Empty with FlashBlockSize zeroed and FlashSectorSize
		/// untouched.
		/// </summary>
		public static string GetAT32WB415PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result;
			if (sizeType != 1879245392u)
			{
				result = string.Empty;
			}
			else
			{
				result = "AT32WB415CCU7-7";
				ShareParameter.FlashSectorSize = 2048;
			}
			return result;
		}

		/// <summary>
		/// Lookup for the 403A family. Values up to 1879376592 go through the first nested switch,
		/// 1879376708 is handled alone and larger values go through the last switch. Values
		/// 1879376452 through 1879376588 are not listed and return string.Empty.
		/// </summary>
		public static string GetAT32F403APartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result = string.Empty;
			uint num = sizeType;
			if (num <= 1879376592u)
			{
				switch (num)
				{
				case 1879376448u:
					result = "AT32F403AVCT7";
					break;
				case 1879376449u:
					result = "AT32F403ARCT7";
					break;
				case 1879376450u:
					result = "AT32F403ACCT7";
					break;
				case 1879376451u:
					result = "AT32F403ACCU7";
					break;
				default:
					switch (num)
					{
					case 1879376589u:
						result = "AT32F403AVET7";
						break;
					case 1879376590u:
						result = "AT32F403ARET7";
						break;
					case 1879376591u:
						result = "AT32F403ACET7";
						break;
					case 1879376592u:
						result = "AT32F403ACEU7";
						break;
					}
					break;
				}
			}
			else if (num != 1879376708u)
			{
				switch (num)
				{
				case 1879376709u:
					result = "AT32F403ARGT7";
					break;
				case 1879376710u:
					result = "AT32F403ACGT7";
					break;
				case 1879376711u:
					result = "AT32F403ACGU7";
					break;
				default:
					// Above 1879376711 only 4026860352 and 4026860373 match; 4026860352 also
					// appears in the 403 lookup with a different name.
					if (num != 4026860352u)
					{
						if (num == 4026860373u)
						{
							result = "AT32F403AVGW";
						}
					}
					else
					{
						result = "AR8F403CGT6-A";
					}
					break;
				}
			}
			else
			{
				result = "AT32F403AVGT7";
			}
			return result;
		}

		/// <summary>
		/// Exact-match lookup for the A403A family. Within each group its keys are spaced three
		/// apart (1879376450, 1879376453, 1879376456, 1879376459). So 1879376451 returns
		/// string.Empty here, though the 403 and 403A lookups list it, and 1879376450 gets a
		/// different name in each of those three lookups.
		/// </summary>
		public static string GetAT32A403APartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result;
			switch (sizeType)
			{
			case 1879376450u:
				result = "AT32A403AVCT7";
				return result;
			case 1879376453u:
				result = "AT32A403ARCT7";
				return result;
			case 1879376456u:
				result = "AT32A403ACCT7";
				return result;
			case 1879376459u:
				result = "AT32A403ACCU7";
				return result;
			case 1879376577u:
				result = "AT32A403AVET7";
				return result;
			case 1879376580u:
				result = "AT32A403ARET7";
				return result;
			case 1879376583u:
				result = "AT32A403ACET7";
				return result;
			case 1879376586u:
				result = "AT32A403ACEU7";
				return result;
			case 1879376704u:
				result = "AT32A403AVGT7";
				return result;
			case 1879376707u:
				result = "AT32A403ARGT7";
				return result;
			case 1879376710u:
				result = "AT32A403ACGT7";
				return result;
			case 1879376713u:
				result = "AT32A403ACGU7";
				return result;
			default:
				result = string.Empty;
				return result;
			}
		}

		/// <summary>
		/// Exact-match lookup with eight keys, and the default case returns string.Empty. Some keys
		/// overlap other tables: 1879376716 and 1879376723 also name parts in the 403 lookup.
		/// </summary>
		public static string GetAT32F407PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result;
			switch (sizeType)
			{
			case 1879376457u:
				result = "AT32F407VCT7";
				return result;
			case 1879376458u:
				result = "AT32F407RCT7";
				return result;
			case 1879376593u:
				result = "AT32F407VET7";
				return result;
			case 1879376594u:
				result = "AT32F407RET7";
				return result;
			case 1879376715u:
				result = "AT32F407VGT7";
				return result;
			case 1879376716u:
				result = "AT32F407RGT7";
				return result;
			case 1879376468u:
				result = "AT32F407AVCT7";
				return result;
			case 1879376723u:
				result = "AT32F407AVGT7";
				return result;
			default:
				result = string.Empty;
				return result;
			}
		}

		/// <summary>
		/// Lookup for the 421 family; unlisted values return string.Empty. Only 1342308631 and
		/// 3489792256 also set FlashSectorSize, to 1024; every other match leaves it as it was.
		/// </summary>
		public static string GetAT32F421PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result = string.Empty;
			uint num = sizeType;
			switch (num)
			{
			case 1342242828u:
				result = "AT32F421C4T7";
				break;
			case 1342242829u:
				result = "AT32F421K4T7";
				break;
			case 1342242830u:
				result = "AT32F421K4U7";
				break;
			case 1342242831u:
				result = "AT32F421K4U7-4";
				break;
			case 1342242832u:
				result = "AT32F421F4U7";
				break;
			case 1342242833u:
				result = "AT32F421F4P7";
				break;
			case 1342242836u:
				result = "AT32F421G4U7";
				break;
			case 1342242838u:
				result = "AT32F421PF4P7";
				break;
			case 1342308486u:
				result = "AT32F421C6T7";
				break;
			case 1342308487u:
				result = "AT32F421K6T7";
				break;
			case 1342308488u:
				result = "AT32F421K6U7";
				break;
			case 1342308489u:
				result = "AT32F421K6U7-4";
				break;
			case 1342308490u:
				result = "AT32F421F6U7";
				break;
			case 1342308491u:
				result = "AT32F421F6P7";
				break;
			case 1342308499u:
				result = "AT32F421G6U7";
				break;
			case 1342308608u:
				result = "AT32F421C8T7";
				break;
			case 1342308609u:
				result = "AT32F421K8T7";
				break;
			case 1342308610u:
				result = "AT32F421K8U7";
				break;
			case 1342308611u:
				result = "AT32F421K8U7-4";
				break;
			case 1342308612u:
				result = "AT32F421F8U7";
				break;
			case 1342308613u:
				result = "AT32F421F8P7";
				break;
			case 1342308626u:
				result = "AT32F421G8U7";
				break;
			case 1342308629u:
				result = "AT32F421PF8P7";
				break;
			case 1342308631u:
				result = "AT32F421C8W";
				ShareParameter.FlashSectorSize = 1024;
				break;
			case 1342308632u:
				result = "AT32F4212C8T7";
				break;
			case 3489792256u:
				result = "AT32F421C8W-YY";
				ShareParameter.FlashSectorSize = 1024;
				break;
			}
			return result;
		}

		/// <summary>
		/// Exact-match lookup for the 435 family. It sets FlashBlockSize to 65536 before matching,
		/// so even an unknown value, which returns string.Empty, leaves 65536 in place until
		/// another lookup overwrites it.
		/// </summary>
		public static string GetAT32F435PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 65536;
			string result;
			switch (sizeType)
			{
			case 1879585346u:
				result = "AT32F435ZCT7";
				return result;
			case 1879585349u:
				result = "AT32F435VCT7";
				return result;
			case 1879585352u:
				result = "AT32F435RCT7";
				return result;
			case 1879585355u:
				result = "AT32F435CCT7";
				return result;
			case 1879585358u:
				result = "AT32F435CCU7";
				return result;
			case 1879585601u:
				result = "AT32F435ZGT7";
				return result;
			case 1879585604u:
				result = "AT32F435VGT7";
				return result;
			case 1879585607u:
				result = "AT32F435RGT7";
				return result;
			case 1879585610u:
				result = "AT32F435CGT7";
				return result;
			case 1879585613u:
				result = "AT32F435CGU7";
				return result;
			case 1879590208u:
				result = "AT32F435ZMT7";
				return result;
			case 1879590211u:
				result = "AT32F435VMT7";
				return result;
			case 1879590214u:
				result = "AT32F435RMT7";
				return result;
			case 1879590217u:
				result = "AT32F435CMT7";
				return result;
			case 1879590220u:
				result = "AT32F435CMU7";
				return result;
			case 1879590296u:
				result = "AT32F435ZDT7";
				return result;
			case 1879590297u:
				result = "AT32F435VDT7";
				return result;
			case 1879590298u:
				result = "AT32F435RDT7";
				return result;
			case 1879590299u:
				result = "AT32F435CDT7";
				return result;
			case 1879590300u:
				result = "AT32F435CDU7";
				return result;
			}
			result = string.Empty;
			return result;
		}

		/// <summary>
		/// Same pattern as the 435 lookup: FlashBlockSize becomes 65536 on every call. The keys do
		/// not overlap that table, so 1879585361 returns a 437 name here and string.Empty there.
		/// </summary>
		public static string GetAT32F437PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 65536;
			string result;
			switch (sizeType)
			{
			case 1879585361u:
				result = "AT32F437ZCT7";
				return result;
			case 1879585364u:
				result = "AT32F437VCT7";
				return result;
			case 1879585367u:
				result = "AT32F437RCT7";
				return result;
			case 1879585616u:
				result = "AT32F437ZGT7";
				return result;
			case 1879585619u:
				result = "AT32F437VGT7";
				return result;
			case 1879585622u:
				result = "AT32F437RGT7";
				return result;
			case 1879590223u:
				result = "AT32F437ZMT7";
				return result;
			case 1879590226u:
				result = "AT32F437VMT7";
				return result;
			case 1879590229u:
				result = "AT32F437RMT7";
				return result;
			case 1879590301u:
				result = "AT32F437ZDT7";
				return result;
			case 1879590302u:
				result = "AT32F437VDT7";
				return result;
			case 1879590303u:
				result = "AT32F437RDT7";
				return result;
			}
			result = string.Empty;
			return result;
		}

		/// <summary>
		/// Lookup for the 425 family with hexadecimal keys; unlisted values return string.Empty.
		/// The cases alternate between the 0x500921xx and 0x500920xx groups, so they are not in
		/// numeric order; a switch matches by value, so that order does not change any result.
		/// </summary>
		public static string GetAT32F425PartNo(uint sizeType)
		{
            ShareParameter.FlashBlockSize = 0;
            string result = string.Empty;
            
            switch (sizeType)
            {
                case 0x50092100:
                    result = "AT32F425R8T7";
                    break;
                case 0x50092081:
                    result = "AT32F425R6T7";
                    break;
                case 0x50092103:
                    result = "AT32F425R8T7-7";
                    break;
                case 0x50092084:
                    result = "AT32F425R6T7-7";
                    break;
                case 0x50092106:
                    result = "AT32F425C8T7";
                    break;
                case 0x50092087:
                    result = "AT32F425C6T7";
                    break;
                case 0x50092109:
                    result = "AT32F425C8U7";
                    break;
                case 0x5009208A:
                    result = "AT32F425C6U7";
                    break;
                case 0x5009210C:
                    result = "AT32F425K8T7";
                    break;
                case 0x5009208D:
                    result = "AT32F425K6T7";
                    break;
                case 0x5009210F:
                    result = "AT32F425K8U7-4";
                    break;
                case 0x50092090:
                    result = "AT32F425K6U7-4";
                    break;
                case 0x50092112:
                    result = "AT32F425F8P7";
                    break;
                case 0x50092093:
                    result = "AT32F425F6P7";
                    break;
                case 0x50092115:
                    result = "AT32F425G8U7";
                    break;
                case 0x50092096:
                    result = "AT32F425G6U7";
                    break;
			}
			return result;
        }

		/// <summary>
		/// Lookup for the L021 family with keys in three consecutive runs: 0x10012000 to
		/// 0x10012006, 0x10012087 to 0x1001208D and 0x1001210E to 0x10012114. A value in a gap,
		/// such as 0x10012007, returns string.Empty.
		/// </summary>
		public static string GetAT32L021PartNo(uint sizeType)
        {
            ShareParameter.FlashBlockSize = 0;
            string result = string.Empty;

            switch (sizeType)
            {
                case 0x10012000:
                    result = "AT32L021G4U7";
                    break;
                case 0x10012001:
                    result = "AT32L021F4P7";
                    break;
                case 0x10012002:
                    result = "AT32L021F4U7";
                    break;
                case 0x10012003:
                    result = "AT32L021K4U7-4";
                    break;
                case 0x10012004:
                    result = "AT32L021K4U7";
                    break;
                case 0x10012005:
                    result = "AT32L021K4T7";
                    break;
                case 0x10012006:
                    result = "AT32L021C4T7";
                    break;
                case 0x10012087:
                    result = "AT32L021G6U7";
                    break;
                case 0x10012088:
                    result = "AT32L021F6P7";
                    break;
                case 0x10012089:
                    result = "AT32L021F6U7";
                    break;
                case 0x1001208A:
                    result = "AT32L021K6U7-4";
                    break;
                case 0x1001208B:
                    result = "AT32L021K6U7";
                    break;
                case 0x1001208C:
                    result = "AT32L021K6T7";
                    break;
                case 0x1001208D:
                    result = "AT32L021C6T7";
                    break;
                case 0x1001210E:
                    result = "AT32L021G8U7";
                    break;
                case 0x1001210F:
                    result = "AT32L021F8P7";
                    break;
                case 0x10012110:
                    result = "AT32L021F8U7";
                    break;
                case 0x10012111:
                    result = "AT32L021K8U7-4";
                    break;
                case 0x10012112:
                    result = "AT32L021K8U7";
                    break;
                case 0x10012113:
                    result = "AT32L021K8T7";
                    break;
                case 0x10012114:
                    result = "AT32L021C8T7";
                    break;
			}
            return result;
        }

		/// <summary>
		/// Exact-match lookup for the 423 family; unlisted values return string.Empty. Every key of
		/// the A423 lookup also appears here with a name that differs only in its family prefix, so
		/// the caller's family choice decides which prefix is reported.
		/// </summary>
		public static string GetAT32F423PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result;
			switch (sizeType)
			{
			case 1879253250u:
				result = "AT32F423V8T7";
				return result;
			case 1879253253u:
				result = "AT32F423R8T7";
				return result;
			case 1879253256u:
				result = "AT32F423R8T7-7";
				return result;
			case 1879253259u:
				result = "AT32F423C8T7";
				return result;
			case 1879253262u:
				result = "AT32F423C8U7";
				return result;
			case 1879253266u:
				result = "AT32F423T8U7";
				return result;
			case 1879253269u:
				result = "AT32F423K8U7-4";
				return result;
			case 1879712193u:
				result = "AT32F423VBT7";
				return result;
			case 1879712196u:
				result = "AT32F423RBT7";
				return result;
			case 1879712199u:
				result = "AT32F423RBT7-7";
				return result;
			case 1879712202u:
				result = "AT32F423CBT7";
				return result;
			case 1879712205u:
				result = "AT32F423CBU7";
				return result;
			case 1879712209u:
				result = "AT32F423TBU7";
				return result;
			case 1879712212u:
				result = "AT32F423KBU7-4";
				return result;
			case 1879712215u:
				result = "AT32F423CBU7-7";
				return result;
			case 1879716416u:
				result = "AT32F423VCT7";
				return result;
			case 1879716419u:
				result = "AT32F423RCT7";
				return result;
			case 1879716422u:
				result = "AT32F423RCT7-7";
				return result;
			case 1879716425u:
				result = "AT32F423CCT7";
				return result;
			case 1879716428u:
				result = "AT32F423CCU7";
				return result;
			case 1879716432u:
				result = "AT32F423TCU7";
				return result;
			case 1879716435u:
				result = "AT32F423KCU7-4";
				return result;
			// This key and 1879712215 are the two with no counterpart in the A423 lookup, which
			// returns string.Empty for them.
			case 1879716441u:
				result = "AT32F423VCW";
				return result;
			}
			result = string.Empty;
			return result;
		}

		/// <summary>
		/// Lookup for the A423 family, keyed like the 423 lookup minus its two extra keys; unlisted
		/// values return string.Empty with FlashBlockSize zeroed.
		/// </summary>
		public static string GetAT32A423PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result;
			switch (sizeType)
			{
			case 1879253250u:
				result = "AT32A423V8T7";
				return result;
			case 1879253253u:
				result = "AT32A423R8T7";
				return result;
			case 1879253256u:
				result = "AT32A423R8T7-7";
				return result;
			case 1879253259u:
				result = "AT32A423C8T7";
				return result;
			case 1879253262u:
				result = "AT32A423C8U7";
				return result;
			case 1879253266u:
				result = "AT32A423T8U7";
				return result;
			case 1879253269u:
				result = "AT32A423K8U7-4";
				return result;
			case 1879712193u:
				result = "AT32A423VBT7";
				return result;
			case 1879712196u:
				result = "AT32A423RBT7";
				return result;
			case 1879712199u:
				result = "AT32A423RBT7-7";
				return result;
			case 1879712202u:
				result = "AT32A423CBT7";
				return result;
			case 1879712205u:
				result = "AT32A423CBU7";
				return result;
			case 1879712209u:
				result = "AT32A423TBU7";
				return result;
			case 1879712212u:
				result = "AT32A423KBU7-4";
				return result;
			case 1879716416u:
				result = "AT32A423VCT7";
				return result;
			case 1879716419u:
				result = "AT32A423RCT7";
				return result;
			case 1879716422u:
				result = "AT32A423RCT7-7";
				return result;
			case 1879716425u:
				result = "AT32A423CCT7";
				return result;
			case 1879716428u:
				result = "AT32A423CCU7";
				return result;
			case 1879716432u:
				result = "AT32A423TCU7";
				return result;
			case 1879716435u:
				result = "AT32A423KCU7-4";
				return result;
			}
			result = string.Empty;
			return result;
		}

		/// <summary>
		/// Exact-match lookup covering three families in one table. In each of its two groups the
		/// keys step by two through 455, 456 and then 457 names. A gap value such as 1879388738
		/// returns string.Empty here, even though the 405/402/490 lookup lists it.
		/// </summary>
		public static string GetAT32F455_F456_F457PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result;
			switch (sizeType)
			{
			case 1879388737u:
				result = "AT32F455ZCT7";
				return result;
			case 1879388739u:
				result = "AT32F455VCT7";
				return result;
			case 1879388741u:
				result = "AT32F455RCT7";
				return result;
			case 1879388743u:
				result = "AT32F455CCT7";
				return result;
			case 1879388745u:
				result = "AT32F455CCU7";
				return result;
			case 1879388747u:
				result = "AT32F456ZCT7";
				return result;
			case 1879388749u:
				result = "AT32F456VCT7";
				return result;
			case 1879388751u:
				result = "AT32F456RCT7";
				return result;
			case 1879388753u:
				result = "AT32F456CCT7";
				return result;
			case 1879388755u:
				result = "AT32F456CCU7";
				return result;
			case 1879388757u:
				result = "AT32F457ZCT7";
				return result;
			case 1879388759u:
				result = "AT32F457VCT7";
				return result;
			case 1879388761u:
				result = "AT32F457RCT7";
				return result;
			case 1879454400u:
				result = "AT32F455ZET7";
				return result;
			case 1879454402u:
				result = "AT32F455VET7";
				return result;
			case 1879454404u:
				result = "AT32F455RET7";
				return result;
			case 1879454406u:
				result = "AT32F455CET7";
				return result;
			case 1879454408u:
				result = "AT32F455CEU7";
				return result;
			case 1879454410u:
				result = "AT32F456ZET7";
				return result;
			case 1879454412u:
				result = "AT32F456VET7";
				return result;
			case 1879454414u:
				result = "AT32F456RET7";
				return result;
			case 1879454416u:
				result = "AT32F456CET7";
				return result;
			case 1879454418u:
				result = "AT32F456CEU7";
				return result;
			case 1879454420u:
				result = "AT32F457ZET7";
				return result;
			case 1879454422u:
				result = "AT32F457VET7";
				return result;
			case 1879454424u:
				result = "AT32F457RET7";
				return result;
			}
			result = string.Empty;
			return result;
		}

		/// <summary>
		/// Exact-match lookup covering three families. Its keys also step by two and interleave
		/// with the 455/456/457 table: 1879388736 names a 405 part here, while 1879388737 is listed
		/// only in that other table.
		/// </summary>
		public static string GetAT32F405_402_490PartNo(uint sizeType)
		{
			ShareParameter.FlashBlockSize = 0;
			string result;
			switch (sizeType)
			{
			case 1879318977u:
				result = "AT32F405RBT7";
				return result;
			case 1879318979u:
				result = "AT32F405RBT7-7";
				return result;
			case 1879318981u:
				result = "AT32F405CBT7";
				return result;
			case 1879318983u:
				result = "AT32F405CBU7";
				return result;
			case 1879318985u:
				result = "AT32F405KBU7-4";
				return result;
			case 1879318987u:
				result = "AT32F402RBT7";
				return result;
			case 1879318989u:
				result = "AT32F402RBT7-7";
				return result;
			case 1879318991u:
				result = "AT32F402CBT7";
				return result;
			case 1879318993u:
				result = "AT32F402CBU7";
				return result;
			case 1879318995u:
				result = "AT32F402KBU7-4";
				return result;
			case 1879388736u:
				result = "AT32F405RCT7";
				return result;
			case 1879388738u:
				result = "AT32F405RCT7-7";
				return result;
			case 1879388740u:
				result = "AT32F405CCT7";
				return result;
			case 1879388742u:
				result = "AT32F405CCU7";
				return result;
			case 1879388744u:
				result = "AT32F405KCU7-4";
				return result;
			case 1879388746u:
				result = "AT32F402RCT7";
				return result;
			case 1879388748u:
				result = "AT32F402RCT7-7";
				return result;
			case 1879388750u:
				result = "AT32F402CCT7";
				return result;
			case 1879388752u:
				result = "AT32F402CCU7";
				return result;
			case 1879388754u:
				result = "AT32F402KCU7-4";
				return result;
			case 1879388756u:
				result = "AT32F490RCT7";
				return result;
			}
			// Reached only when no case returned, so any unlisted value yields string.Empty.
			result = string.Empty;
			return result;
		}
    }
}
