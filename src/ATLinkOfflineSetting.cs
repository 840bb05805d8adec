/*
 * Holds the settings form for offline downloading: fixed field widths and project-file section
 * lengths, product-line and device index constants, the public flags and strings for restricting
 * to one link unit or one download key, and the form's control fields. Three helpers do the non-UI
 * work. StructToBytes and BytesToStuct copy a marshalable value to and from a byte array through a
 * temporary unmanaged block. GetFlashTypeFromXml fills the flash type name, value and size fields
 * from the shared XML config file. OperationResultErrorInfo turns a transport result code into an
 * error dialog, optionally as a service notification for use off the UI thread.
 */
using System;
using System.Timers;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Threading;
using System.Runtime.InteropServices;


namespace MivoNia
{
    public partial class ATLinkOfflineSetting : System.Windows.Forms.Form
    {
        /// <summary>
        /// Offline configuration field widths. The part maximum and the A, B and C fields share the
        /// same width of 60, while the D field is only 20.
        /// </summary>
        public const int OFFLINE_CONF_PARTMAX_LENGTH = 60;
        public const int OFFLINE_CONF_A_LENGTH = 60;
        public const int OFFLINE_CONF_B_LENGTH = 60;
        public const int OFFLINE_CONF_C_LENGTH = 60;
        public const int OFFLINE_CONF_D_LENGTH = 20;

        /// <summary>
        /// Description widths: 16 for a general descriptor and 32 for one tied to a file name, so a
        /// file-name descriptor can hold twice as much.
        /// </summary>
        public const int OFFLINE_DESCRIP_LENGTH = 16;
        public const int OFFLINE_FILENAME_DESCRIP_LENGTH = 32;

        /// <summary>
        /// Sixteen codes at most; this equals the number of numbered status label pairs
        /// (label_Status1 to label_Status16) declared below.
        /// </summary>
        public const int OFFLINE_MAX_CODENUM = 16;

        /// <summary>
        /// Project file section lengths in bytes: header 1348, extend 911, key 24 and checksum 4,
        /// which together add up to 1348 + 911 + 24 + 4 = 2287 bytes.
        /// </summary>
        public const int OFFLINE_PROJECTFILE_HEADER_LENGTH = 1348;
        public const int OFFLINE_PROJECTFILE_EXTEND_LENGTH = 911;
        public const int OFFLINE_PROJECTFILE_KEY_LENGTH = 24;
        public const int OFFLINE_PROJECTFILE_CHECKSUM_LENGTH = 4;

        /// <summary>
        /// The literal is 24 characters long, the same as OFFLINE_PROJECTFILE_KEY_LENGTH.
        /// </summary>
        public const string OFFLINE_PROJECTFILE_ENC_KEY = "YOUR_24_CHAR_ENC_KEY_XXX";

        /// <summary>
        /// Private limit of 60, the same value as OFFLINE_CONF_PARTMAX_LENGTH, but only usable
        /// inside this class.
        /// </summary>
        private const int DOWNLOAD_PATH_MAXLEN = 60;

        /// <summary>
        /// Interface object for talking to the link unit; it is not assigned anywhere in the code
        /// here.
        /// </summary>
        private CLinkInterface m_CLinkInterface;

        /// <summary>
        /// Path of the user system data file, alongside the txt_UserSystemDataFile box and its open
        /// button.
        /// </summary>
        private string m_UserSystemDataFilePath;

        /// <summary>
        /// When set, restricts use to a single link unit, identified by the serial number and AIN
        /// strings that follow.
        /// </summary>
        public bool only_oneATLink_flag;
        public string str_ATLink_SN;
        public string str_ATLink_AIN;

        /// <summary>
        /// Flag and key string for the single-download restriction.
        /// </summary>
        public bool only_oneDownload_flag;
        public string str_oneDownloadKey;


        /// <summary>
        /// The same flag, serial number, AIN and key set again under projectFileMode names. Because
        /// these are separate fields, writing one set leaves the other unchanged.
        /// </summary>
        public bool only_oneATLink_flag_projectFileMode;
        public string str_ATLink_SN_projectFileMode;
        public string str_ATLink_AIN_projectFileMode;

        public bool only_oneDownload_flag_projectFileMode;
        public string str_oneDownloadKey_projectFileMode;

        /// <summary>
        /// Path of the OTP data file, matching the textBox_OTPDataFile and button_OpenOTPDataFile
        /// controls.
        /// </summary>
        private string m_OTPDataFilePath;

        /// <summary>
        /// Product line indexes, contiguous from 0 to 6, giving seven lines.
        /// </summary>
        public const int AT32_PRODUCT_LINE_MAINSTREAM_INDEX = 0;
        public const int AT32_PRODUCT_LINE_VALUELINE_INDEX = 1;
        public const int AT32_PRODUCT_LINE_HIGHPERFORMANCE_INDEX = 2;
        public const int AT32_PRODUCT_LINE_AUTOMOTIVE_INDEX = 3;
        public const int AT32_PRODUCT_LINE_MOTOR_INDEX = 4;
        public const int AT32_PRODUCT_LINE_LOWPOWER_INDEX = 5;
        public const int AT32_PRODUCT_LINE_WIRELESSBLE_INDEX = 6;

        /// <summary>
        /// Device indexes are contiguous from 0 to 24, with no gaps or repeats, covering 25
        /// devices. They follow declaration order, not part-number order; for example, AT32F425 is
        /// 8 and comes after AT32F437 at 7.
        /// </summary>
        public const int AT32F403_OFFLINE_INDEX = 0;
        public const int AT32F413_OFFLINE_INDEX = 1;
        public const int AT32F415_OFFLINE_INDEX = 2;
        public const int AT32F403A_OFFLINE_INDEX = 3;
        public const int AT32F407_OFFLINE_INDEX = 4;
        public const int AT32F421_OFFLINE_INDEX = 5;
        public const int AT32F435_OFFLINE_INDEX = 6;
        public const int AT32F437_OFFLINE_INDEX = 7;
        public const int AT32F425_OFFLINE_INDEX = 8;
        public const int AT32L021_OFFLINE_INDEX = 9;
        public const int AT32WB415_OFFLINE_INDEX = 10;
        public const int AT32F423_OFFLINE_INDEX = 11;
        public const int AT32F405_OFFLINE_INDEX = 12;
        public const int AT32F402_OFFLINE_INDEX = 13;
        public const int AT32F490_OFFLINE_INDEX = 14;
        public const int AT32F455_OFFLINE_INDEX = 15;
        public const int AT32F456_OFFLINE_INDEX = 16;
        public const int AT32F457_OFFLINE_INDEX = 17;
        public const int AT32A403A_OFFLINE_INDEX = 18;
        public const int AT32A423_OFFLINE_INDEX = 19;
        public const int AT32M412_OFFLINE_INDEX = 20;
        public const int AT32M416_OFFLINE_INDEX = 21;
        public const int AT32G412_OFFLINE_INDEX = 22;
        public const int AT32F422_OFFLINE_INDEX = 23;
        public const int AT32F426_OFFLINE_INDEX = 24;

        /// <summary>
        /// Control fields for the form's three tab pages, the nested settings tabs and the group
        /// boxes. Each is a plain reference that stays null until something creates and assigns the
        /// control.
        /// </summary>
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_SaveProject;
        private System.Windows.Forms.GroupBox groupBox_DataStorageArea;
        private System.Windows.Forms.TextBox txt_UserSystemDataFile;
        private System.Windows.Forms.Button btn_OpenUserSystemDataFile;
        private System.Windows.Forms.Label label_StatusIdle;
        private System.Windows.Forms.Label label_AreaStatus;
        private System.Windows.Forms.Button button_SaveAreaNumber;
        private System.Windows.Forms.Label label_AreaNumber;
        private System.Windows.Forms.Label label_haveData;
        private System.Windows.Forms.Label label_IdleText;
        private System.Windows.Forms.Label label_StatusData;
        /// <summary>
        /// Status labels come in pairs numbered 1 to 16: a T-suffixed label and a plain one for
        /// each number, listed here from 8 down to 1 and then from 16 down to 9.
        /// </summary>
        private System.Windows.Forms.Label label_StatusT8;
        private System.Windows.Forms.Label label_Status8;
        private System.Windows.Forms.Label label_StatusT7;
        private System.Windows.Forms.Label label_Status7;
        private System.Windows.Forms.Label label_StatusT6;
        private System.Windows.Forms.Label label_Status6;
        private System.Windows.Forms.Label label_StatusT5;
        private System.Windows.Forms.Label label_Status5;
        private System.Windows.Forms.Label label_StatusT4;
        private System.Windows.Forms.Label label_Status4;
        private System.Windows.Forms.Label label_StatusT3;
        private System.Windows.Forms.Label label_Status3;
        private System.Windows.Forms.Label label_StatusT2;
        private System.Windows.Forms.Label label_Status2;
        private System.Windows.Forms.Label label_StatusT1;
        private System.Windows.Forms.Label label_Status1;
        private System.Windows.Forms.Label label_StatusT16;
        private System.Windows.Forms.Label label_Status16;
        private System.Windows.Forms.Label label_StatusT15;
        private System.Windows.Forms.Label label_Status15;
        private System.Windows.Forms.Label label_StatusT14;
        private System.Windows.Forms.Label label_Status14;
        private System.Windows.Forms.Label label_StatusT13;
        private System.Windows.Forms.Label label_Status13;
        private System.Windows.Forms.Label label_StatusT12;
        private System.Windows.Forms.Label label_Status12;
        private System.Windows.Forms.Label label_StatusT11;
        private System.Windows.Forms.Label label_Status11;
        private System.Windows.Forms.Label label_StatusT10;
        private System.Windows.Forms.Label label_Status10;
        private System.Windows.Forms.Label label_StatusT9;
        private System.Windows.Forms.Label label_Status9;
        private System.Windows.Forms.ListView listView_MultiFileList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Button button_DeleteFile;
        private System.Windows.Forms.Button button_AddFile;
        private System.Windows.Forms.GroupBox groupBox_ProjectSetting;
        private System.Windows.Forms.Label label_Device;
        private System.Windows.Forms.Label label_ProjectDescriptor;
        private System.Windows.Forms.TextBox textBox_Descriptor;
        private System.Windows.Forms.CheckBox checkBox_ResetRun;
        private System.Windows.Forms.CheckBox checkBoxVerify;
        private System.Windows.Forms.ComboBox comboBox_MCUDeviceType;
        private System.Windows.Forms.CheckBox cbox_writeSN;
        private System.Windows.Forms.TextBox textBox_SNNum;
        private System.Windows.Forms.Label labelcurrentsn2;
        private System.Windows.Forms.Label label_CurrentSN;
        private System.Windows.Forms.TextBox textBox_SNStep;
        private System.Windows.Forms.Label labelstep2;
        private System.Windows.Forms.Label label_SNStep;
        private System.Windows.Forms.TextBox textBox_SNAddr;
        private System.Windows.Forms.Label labeladdr2;
        private System.Windows.Forms.Label label_SNAddress;
        private System.Windows.Forms.Label label_SPIMDA;
        private System.Windows.Forms.Label label_SPIMType;
        private System.Windows.Forms.ComboBox comboBoxFlashType;
        private System.Windows.Forms.TextBox textBoxFLASHDA;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox comboBox_ProjectName;
        private System.Windows.Forms.Label label_Project;
        private System.Windows.Forms.Button button_AddProject;
        private System.Windows.Forms.Button button_DeleteProject;
        private System.Windows.Forms.CheckBox checkBox_EncryptionTransmit;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.TextBox textBox_DownloadTimes;
        private System.Windows.Forms.CheckBox checkBox_DownloadTimes;
        private System.Windows.Forms.ComboBox comboBox_InputNum;
        private System.Windows.Forms.ComboBox comboBox_DownloadProject;
        private System.Windows.Forms.Label label_DownloadProject;
        private System.Windows.Forms.Label label_OperationInfo;
        private System.Windows.Forms.Label label_persent;
        private System.Windows.Forms.ProgressBar progressBar_Opration;
        private System.Windows.Forms.Button button_offlineDownloadBegin;
        private System.Windows.Forms.TabControl tabControl_ATLink;
        private System.Windows.Forms.TabPage tabPage_ATLinkSetting;
        private System.Windows.Forms.TabPage tabPage_OfflineConfig;
        private System.Windows.Forms.TabPage tabPage_OfflineDownload;
        private System.Windows.Forms.Label label_ResidualTims;
        private System.Windows.Forms.TextBox textBox_ResidualTimes;
        private System.Windows.Forms.Label label_DownloadSuccessTimes;
        private System.Windows.Forms.TextBox textBox_SuccessTimes;
        private System.Windows.Forms.Label label_DownloadAllTimesText;
        private System.Windows.Forms.Label label_OfflineDown;
        private System.Windows.Forms.ProgressBar progressBar_OfflineDown;
        private System.Windows.Forms.Button button_Stop;
        private System.Windows.Forms.Button button_OfflineButtonFree;
        private System.Windows.Forms.ComboBox comboBox_SWSpeed;
        private System.Windows.Forms.Label label_SWSpeed;
        private System.Windows.Forms.Label label_EncryptionKey;
        private System.Windows.Forms.TextBox textBox_key;
        private System.Windows.Forms.Button button_SaveEncKey;
        private System.Windows.Forms.ComboBox comboBox_EraseOption;
        private System.Windows.Forms.Label label_EraseOption;
        private System.Windows.Forms.ComboBox comboBox_ResetOption;
        private System.Windows.Forms.CheckBox cbox_writeUserSystemData;
        private System.Windows.Forms.ComboBox comboBox_ResetMode;
        private System.Windows.Forms.Label label_ResetMode;
        private System.Windows.Forms.Button button_Cancel1;
        private System.Windows.Forms.Button button_Cancel2;
        private System.Windows.Forms.Button button_FactoryParam;
        private System.Windows.Forms.Button button_OpenOffProjectFile;
        private System.Windows.Forms.Button button_SaveOffProjectFile;
        private System.Windows.Forms.Label label_StorageSize;
        private System.Windows.Forms.Label label_DownLoadAllTimes;
        private System.Windows.Forms.Label label_FailedTimes;
        private System.Windows.Forms.TextBox textBox_FailedTimes;
        private System.Windows.Forms.ComboBox comboBox_ButtomFreeWaitTime;
        private System.Windows.Forms.Label label1_ButtoFfreeWaitTime;
        private System.Windows.Forms.Label label_DownloadedTimes;
        private System.Windows.Forms.TextBox textBox_DownloadedTimes;
        private System.Windows.Forms.Label label_SPIMSize;
        private System.Windows.Forms.ComboBox comboBox_SPIMSize;
        private System.Windows.Forms.ComboBox comboBox_MCUType;
        private System.Windows.Forms.GroupBox groupBox_OutputVoltage;
        private System.Windows.Forms.ComboBox comboBox_VoltageEnable;
        private System.Windows.Forms.Label label_outputEnable;
        private System.Windows.Forms.Button button_SaveVoltageLevel;
        private System.Windows.Forms.Label label_V;
        private System.Windows.Forms.TextBox textBox_VoltageCustomValue;
        private System.Windows.Forms.RadioButton radioButton_VoltageLeve3;
        private System.Windows.Forms.RadioButton radioButton_VoltageLeve2;
        private System.Windows.Forms.RadioButton radioButton_VoltageLeve1;
        private System.Windows.Forms.TextBox textBox_SlibPassword_Disable;
        private System.Windows.Forms.Label label_SlibPassword_Disable2;
        private System.Windows.Forms.Label label_SlibPassword_Disable1;
        private System.Windows.Forms.ComboBox comboBox_EndSector;
        private System.Windows.Forms.Label label_EndSector;
        private System.Windows.Forms.TextBox textBox_SlibPassword_Enable;
        private System.Windows.Forms.ComboBox comboBox_StartDataSector;
        private System.Windows.Forms.Label label_StartDataSector;
        private System.Windows.Forms.ComboBox comboBox_StartSector;
        private System.Windows.Forms.Label label_StartSector;
        private System.Windows.Forms.Label label_SlibPassword_Enable2;
        private System.Windows.Forms.Label label_SlibPassword_Enable1;
        private System.Windows.Forms.CheckBox checkBox_EnableSlib;
        private System.Windows.Forms.CheckBox checkBox_DisableSlib;
        private System.Windows.Forms.CheckBox cbox_EnableFAP;
        private System.Windows.Forms.Label label_FAPEnable;
        private System.Windows.Forms.ComboBox comboBox_Buzzer;
        private System.Windows.Forms.Label label_Buzzer;
        private System.Windows.Forms.Label label_DownloadInterface;
        private System.Windows.Forms.ComboBox comboBox_BootSwitch;
        private System.Windows.Forms.ComboBox comboBox_BaudRate;
        private System.Windows.Forms.Label label_BootSwitch;
        private System.Windows.Forms.Label label_BaudRate;
        private System.Windows.Forms.Label label_TVCCText;
        private System.Windows.Forms.Label label_TVCCValue;
        /// <summary>
        /// Spelled out in full because both System.Timers and System.Windows.Forms are imported and
        /// each defines a Timer type; a bare Timer would be ambiguous.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ComboBox comboBox_DownloadInterface_config;
        private System.Windows.Forms.Label label1label_DownloadInterface_config;
        private System.Windows.Forms.TextBox textBox_DownloadInterface;
        private System.Windows.Forms.Label label_ProjectStatus2;
        private System.Windows.Forms.Label label_ProjectStatus1;
        private System.Windows.Forms.ComboBox comboBox_FAPLevel;
        private System.Windows.Forms.TabControl tabControl_Setting;
        private System.Windows.Forms.TabPage tabPage_SN_Setting;
        private System.Windows.Forms.TabPage tabPage_SPIM_Setting;
        private System.Windows.Forms.TabPage tabPage_Slib_Setting;
        private System.Windows.Forms.CheckBox checkBox_APMode;
        private System.Windows.Forms.Label label_APModeKey2;
        private System.Windows.Forms.Label label_APModeKey;
        private System.Windows.Forms.TextBox textBox_APModeKey;
        private System.Windows.Forms.ComboBox comboBox_SlibPosInMCU;
        private System.Windows.Forms.Label label_SlibPosInMCU;
        private System.Windows.Forms.TrackBar trackBar_StartPin;
        private System.Windows.Forms.GroupBox groupBox_Machineburning;
        private System.Windows.Forms.Label label_BusyPinValue;
        private System.Windows.Forms.Label label_BusyPin;
        private System.Windows.Forms.TrackBar trackBar_BusyPin;
        private System.Windows.Forms.Label label_StartPinValue;
        private System.Windows.Forms.Label label_StartPin;
        private System.Windows.Forms.RadioButton radioButton_HighLevel;
        private System.Windows.Forms.RadioButton radioButton_LowLevel;
        private System.Windows.Forms.Label label_Polarity;
        private System.Windows.Forms.CheckBox checkBox_MachineburningEnable;
        private System.Windows.Forms.Button button_SaveMachineBurnning;
        private System.Windows.Forms.Label label_activeProject1;
        private System.Windows.Forms.Label label_activeProject;
        private System.Windows.Forms.Button button_SaveActiProject;
        private System.Windows.Forms.ComboBox comboBox_USBToUsart;
        private System.Windows.Forms.Label label_USBToUsart;
        private System.Windows.Forms.Button button_SWDAuto;

        /// <summary>
        /// Tooltip provider for the form; tooltips have to be registered per control on this
        /// object.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.RadioButton radioButton_OffLineRemap1;
        private System.Windows.Forms.RadioButton radioButton_OffLineRemap0;
        private System.Windows.Forms.Button button_LoadPara;
        private System.Windows.Forms.Button button_SavePara;
        private System.Windows.Forms.GroupBox groupBox_BLE;
        private System.Windows.Forms.CheckBox checkBox_BLE_EnableFAP;
        private System.Windows.Forms.Label label_BLE_EraseOptions;
        private System.Windows.Forms.ComboBox comboBox_BLE_EraseOptions;
        private System.Windows.Forms.ComboBox comboBox_BLE_SPI_Rate;
        private System.Windows.Forms.Label label_BLE_SPI_Rate;
        private System.Windows.Forms.TabPage tabPage_Mac_Setting;
        private System.Windows.Forms.CheckBox cbox_AutoIncrease;
        private System.Windows.Forms.CheckBox cbox_writeMac;
        private System.Windows.Forms.Label labelWriteAddr;
        private System.Windows.Forms.TextBox textBox_Mac1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox_Mac3;
        private System.Windows.Forms.TextBox textBox_Mac6;
        private System.Windows.Forms.TextBox textBox_Mac5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelHex;
        private System.Windows.Forms.Label labelDeviceAddr;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_MacAddr;
        private System.Windows.Forms.TextBox textBox_Mac2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_Mac4;
        private System.Windows.Forms.TabPage tabPage_OTP_Setting;
        private System.Windows.Forms.Button button_OpenOTPDataFile;
        private System.Windows.Forms.TextBox textBox_OTPDataFile;
        private System.Windows.Forms.CheckBox checkBox_WriteOTPData;
        private System.Windows.Forms.ComboBox comboBox_UartAutoBoot;
        private System.Windows.Forms.Label label_UartAutoBoot;
        private System.Windows.Forms.ComboBox comboBox_MCUProductType;

        /// <summary>
        /// Stores the part number in m_partNo as given, with no check, so a null or empty string is
        /// kept unchanged.
        /// </summary>
        public void SetPartNo(string partNo)
        {
            m_partNo = partNo;
        }

        /// <summary>
        /// Serialises a marshalable struct into a new array of exactly its unmanaged size. The size
        /// comes from Marshal.SizeOf on the instance, which follows the type's marshaling layout
        /// rather than its managed size; for example, a Pack = 1 struct holding an int and a byte
        /// gives 5 bytes. The value goes through a freshly allocated HGlobal block. StructureToPtr
        /// is passed false because that block has no earlier contents to release. The bytes are
        /// then copied out, and the block is freed before returning.
        /// </summary>
        public static byte[] StructToBytes(Object structObj)
        {   //得到结构体的大小
            int size = Marshal.SizeOf(structObj);
            //创建byte数组
            byte[] bytes = new byte[size];
            //分配结构体大小的内存空间
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            //将结构体拷到分配好的内存空间
            Marshal.StructureToPtr(structObj, structPtr, false);
            //从内存空间拷到byte数组
            Marshal.Copy(structPtr, bytes, 0, size);
            //释放内存空间
            Marshal.FreeHGlobal(structPtr);
            //返回byte数组
            return bytes;
        }

        /// <summary>
        /// Reverse of StructToBytes: it rebuilds a boxed instance of the given type from the front
        /// of the array. If the array is shorter than the type's marshaled size, it returns null
        /// without allocating. If it is longer, only the first size bytes are read; for example, a
        /// 10-byte array for an 8-byte type uses bytes 0 to 7 and ignores the rest. The result must
        /// be cast to the target type by the caller. A null array throws when its Length is read.
        /// </summary>
        public static Object BytesToStuct(byte[] bytes, Type type)
        {
            //得到结构体的大小
            int size = Marshal.SizeOf(type);
            //byte数组长度小于结构体的大小
            if (size > bytes.Length)
            {
                //返回空
                return null;
            }
            //分配结构体大小的内存空间
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            //将byte数组拷到分配好的内存空间
            Marshal.Copy(bytes, 0, structPtr, size);
            //将内存空间转换为目标结构体
            Object obj = Marshal.PtrToStructure(structPtr, type);
            //释放内存空间
            Marshal.FreeHGlobal(structPtr);
            //返回结构体
            return obj;
        }

        /// <summary>
        /// Loads external flash type information from the shared configuration file.
        /// OperateXML.GetEXTFlashInfo writes into the TypeName, TypeValue and TypeSize fields by
        /// reference. It returns true once that call has run, and returns false without touching
        /// those fields when the file does not exist.
        /// </summary>
        public bool GetFlashTypeFromXml()
        {
            if (File.Exists(ShareParameter.ConfigFilePath))
            {
                // Only the existence check guards the load, so a file that exists but cannot be
                // read or parsed is left to LoadXMLFile's own behaviour.
                XmlDocument xmldoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                XmlElement xmlelem = xmldoc.DocumentElement;
                OperateXML.GetEXTFlashInfo(xmldoc, ref TypeName, ref TypeValue, ref TypeSize);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Shows one error dialog for an operation result. The three transport failure codes
        /// (invalid handle, write error and read error) always replace the caller's text with the
        /// generic communication-failed message; any other code shows errorInfo as given. For
        /// example, cResult equal to TRANS_WRITE_ERROR with errorInfo "Erase failed" shows the
        /// communication message and drops "Erase failed". The title always comes from the
        /// Messagebox_Error_Info string.
        /// </summary>
        public void OperationResultErrorInfo(byte cResult, string errorInfo, bool ThreadDisplay)
        {
            // Zero means no MessageBoxOptions flags, which gives a normal dialog when the call is
            // not made from a worker thread.
            MessageBoxOptions tempShow = 0;
            if (ThreadDisplay)
            {   //线程中专属，独立对话框 提醒
                // ServiceNotification shows the box on the active desktop without an owner window,
                // which is how a worker thread can raise it.
                tempShow = MessageBoxOptions.ServiceNotification;
            }
            // All three transport codes count as a lost link with the device, whatever step was
            // running.
            if (cResult == ATLINKLIB.TRANS_INVALID_HANDLE_VALUE
                || cResult == ATLINKLIB.TRANS_WRITE_ERROR
                || (cResult == ATLINKLIB.TRANS_READ_ERROR))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_Communication_failed_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            tempShow);
            }
            else
            {
                // For any code outside the three transport failures, the caller's message is shown
                // unchanged, even if it is null or empty.
                MessageBox.Show(errorInfo,
                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            tempShow);
            }
        }
    }
}
