/*
 * Rebuilds the form's offline-programming view from what is stored on the device reached through
 * m_CLinkInterface. InitATLinkOfflineCodeConfig reads each data area in four slices and keeps only
 * areas whose first byte is 0xA0 or in 0xB0..0xBF. For each kept area it appends the decoded
 * parameters, the area number and the file name to three parallel lists. UpdataProjectParam groups
 * those entries into projects held in m_listProjectPara and m_listProjectExtraPara, two lists kept
 * at equal length and order. UpdataProjectParamDisplay fills the project selectors, asks the
 * device for the active project through UpdataDownloadProject and UpdataDownloadTimes, and copies
 * the chosen project's settings into the controls, passing protected-area settings to per-series
 * helpers such as InitProjectSlibParam_413.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        //更新数据区的有效性
        private void UpdataDataAreaStatus()
        {
            // A true entry in m_DataAreaValidFlag, set by InitATLinkOfflineCodeConfig for each
            // area with a recognised marker, paints the label red; a false entry paints it green.
            label_Status1.ForeColor = (m_DataAreaValidFlag[0] == true) ? Color.Red : Color.Green;
            label_Status2.ForeColor = (m_DataAreaValidFlag[1] == true) ? Color.Red : Color.Green;
            label_Status3.ForeColor = (m_DataAreaValidFlag[2] == true) ? Color.Red : Color.Green;
            label_Status4.ForeColor = (m_DataAreaValidFlag[3] == true) ? Color.Red : Color.Green;
            label_Status5.ForeColor = (m_DataAreaValidFlag[4] == true) ? Color.Red : Color.Green;
            label_Status6.ForeColor = (m_DataAreaValidFlag[5] == true) ? Color.Red : Color.Green;
            label_Status7.ForeColor = (m_DataAreaValidFlag[6] == true) ? Color.Red : Color.Green;
            label_Status8.ForeColor = (m_DataAreaValidFlag[7] == true) ? Color.Red : Color.Green;
            label_Status9.ForeColor = (m_DataAreaValidFlag[8] == true) ? Color.Red : Color.Green;
            label_Status10.ForeColor = (m_DataAreaValidFlag[9] == true) ? Color.Red : Color.Green;
            // From the eleventh label on, the flag index comes from named constants rather than
            // consecutive numbers, so each of these labels follows whatever area index its
            // constant holds.
            label_Status11.ForeColor = (m_DataAreaValidFlag[AT32WB415_OFFLINE_INDEX] == true) ? Color.Red : Color.Green;
            label_Status12.ForeColor = (m_DataAreaValidFlag[AT32F423_OFFLINE_INDEX] == true) ? Color.Red : Color.Green;
            label_Status13.ForeColor = (m_DataAreaValidFlag[AT32F405_OFFLINE_INDEX] == true) ? Color.Red : Color.Green;
            label_Status14.ForeColor = (m_DataAreaValidFlag[AT32F402_OFFLINE_INDEX] == true) ? Color.Red : Color.Green;
            label_Status15.ForeColor = (m_DataAreaValidFlag[AT32F490_OFFLINE_INDEX] == true) ? Color.Red : Color.Green;
            label_Status16.ForeColor = (m_DataAreaValidFlag[AT32F455_OFFLINE_INDEX] == true) ? Color.Red : Color.Green;
        }

        //---初始化脱机烧录数据区参数---
        private void InitATLinkOfflineCodeConfig(byte codeNumber)
        {
            // Each area is fetched as four slices of 60, 60, 60 and 20 bytes, joined into one
            // 200-byte buffer and decoded by BytesToStuct; codeNumber sets how many areas,
            // numbered from 0, are queried.
            int i;
            byte result = 0;
            byte[] tempCode_my_para_1st = new byte[60];
            byte[] tempCode_my_para_2nd = new byte[60];
            byte[] tempCode_my_para_3rd = new byte[60];
            byte[] tempCode_my_para_4th = new byte[20];
            byte[] tempCode = new byte[200];
            CODE_PARA tempPara;
            byte tempValid;
            string tempString;

            // Without an interface object nothing is read and the current display is left as it
            // is.
            if (m_CLinkInterface == null) return;
            
            ResettingDataAreaStatus();//获取目标板脱机烧录数据时先复位数据区类型

            // The description, file list, project combos and download counters are cleared before
            // any read, so an early return below leaves these controls empty rather than showing
            // earlier data.
            textBox_Descriptor.Text = string.Empty;
            listView_MultiFileList.Items.Clear();
            m_listFileInfo.Clear();
            comboBox_ProjectName.Items.Clear();//清空当前列表名称
            comboBox_ProjectName.Text = string.Empty;//清空当前的列表名称字符
            comboBox_DownloadProject.Items.Clear();//清空当前要烧录的列表名称
            SetDownloadTimeNull();//清空已下载次数
            // Starting at -1 lets the first area in the 0xB0..0xBF range become the maximum, even
            // 0xB0, whose index is 0.
            BMaxNum = -1;//复位B区参数

            //更新脱机烧录区中的配置信息
            for (i = 0; i < codeNumber; i++) //逐个读取数据区
            {
                // Any failed read ends the whole scan at once: areas already handled stay in the
                // lists and flags, but UpdataProjectParam and the display refresh at the end are
                // skipped.
                result = m_CLinkInterface.ATLINKGetOfflineConfigApart((byte)i, 60, tempCode_my_para_1st); //读第1次60字节
                if (result != ATLINKLIB.SUCCESS) return;
                result = m_CLinkInterface.ATLINKGetOfflineConfigBpart((byte)i, 60, tempCode_my_para_2nd); //读第2次60字节
                if (result != ATLINKLIB.SUCCESS) return;
                result = m_CLinkInterface.ATLINKGetOfflineConfigCpart((byte)i, 60, tempCode_my_para_3rd); //读第3次60字节
                if (result != ATLINKLIB.SUCCESS) return;
                result = m_CLinkInterface.ATLINKGetOfflineConfigDpart((byte)i, 20, tempCode_my_para_4th); //读第4次20字节
                if (result != ATLINKLIB.SUCCESS) return;

                // The first byte of the first slice decides whether the area is used: 0xA0, or
                // 0xB0 through 0xBF; any other value skips the area without recording anything.
                tempValid = tempCode_my_para_1st[0]; //获取有效值

                if (tempValid == 0xA0) //工程参数
                {
                }
                else if (tempValid >= 0xB0 && tempValid <= 0xBF) //代码参数
                {
                    byte maxN;
                    // The low nibble of the marker is the B index, e.g. 0xB3 gives 3, and BMaxNum
                    // keeps the largest one seen.
                    maxN = (byte)(tempValid & 0x0f);
                    if (maxN > BMaxNum)
                        BMaxNum = maxN;   //取出最大的B区索引号
                }
                else
                {
                    continue;  //此区无效
                }

                //缓存  4次读取到的参数信息
                tempCode_my_para_1st.CopyTo(tempCode, 0);
                // Offsets follow the slice lengths, so the parts land at bytes 0, 60, 120 and 180,
                // and the 20-byte fourth slice ends exactly at the end of the 200-byte buffer.
                tempCode_my_para_2nd.CopyTo(tempCode, tempCode_my_para_1st.Length);
                tempCode_my_para_3rd.CopyTo(tempCode, tempCode_my_para_1st.Length + tempCode_my_para_2nd.Length);
                tempCode_my_para_4th.CopyTo(tempCode, tempCode_my_para_1st.Length + tempCode_my_para_2nd.Length + tempCode_my_para_3rd.Length);

                tempPara = new CODE_PARA();
                // BytesToStuct turns the 200 bytes into a CODE_PARA; the object created on the
                // line above is replaced by its result.
                tempPara = BytesToStuct(tempCode);//把 4次读取的数据 转化为结构体数据（无论是工程参数还是代码参数）

                tempString = string.Empty;
                tempString = Encoding.Default.GetString(tempPara.file_descriptor_name);
                // The name is decoded with the system default code page and cut at the first NUL,
                // e.g. "app.bin" followed by NULs becomes "app.bin"; a name with no NUL keeps the
                // whole field.
                if (tempString.IndexOf("\0") != -1) tempString = tempString.Substring(0, tempString.IndexOf("\0"));//去掉字符串后结束符，只保留有效部分

                // The three lists grow in step, so one index addresses the parameters, the device
                // area number and the file name of the same area.
                m_listCodePara.Add(tempPara);
                m_listCodeStoragePos.Add((byte)i);
                m_listCodeFileName.Add(tempString);
                // Flags are indexed by area number rather than list position.
                m_DataAreaValidFlag[i] = true;//标记当前区有效性
            }

            UpdataProjectParam(); //倒入事先配置号的列表信息

            // When exactly one project exists it is made the download target on the device. An
            // 0xA0 project is addressed by the area number of its single area. A B-marked project
            // is addressed by how many areas it groups, e.g. three areas marked 0xB2 give position
            // 3. UpdataDownloadProject matches the device's answer with the same two rules.
            if (m_listProjectExtraPara.Count == 1)  //如果列表内只有一个脱机列表信息
            {
                if (m_listProjectPara[0].para_valid == 0xA0) //工程参数
                {
                    byte tempProjectPos = m_listProjectExtraPara[0].code_ListAreaPos[0];
                    m_CLinkInterface.ATLINKSetDownloadCodeIndex(m_listProjectPara[0].para_valid, tempProjectPos);
                }
                else if (m_listProjectPara[0].para_valid >= 0xB0 && m_listProjectPara[0].para_valid <= 0xBF)
                {
                    byte tempProjectPos = (byte)m_listProjectExtraPara[0].code_ListAreaPos.Count;
                    m_CLinkInterface.ATLINKSetDownloadCodeIndex(m_listProjectPara[0].para_valid, tempProjectPos);
                }
            }

            // Index 0 is only the fallback; the display switches to the project named
            // m_CurrentProjectName when one matches.
            UpdataProjectParamDisplay(0); //更新列表显示区

            ProjectFileOpendEnableControl(); //更新控件使能状态
        }

        //-----更新列表参数-----
        private void UpdataProjectParam()
        {
            // The project lists are rebuilt from scratch on each call from the per-area lists,
            // keeping m_listProjectPara and m_listProjectExtraPara the same length and in the same
            // order.
            int i, j;
            m_listProjectExtraPara.Clear();
            m_listProjectPara.Clear();

            //=============拼装工程=============
            for (i = 0; i < m_listCodePara.Count; i++)
            {
                // An 0xA0 area always opens a new project of its own with just that area. Such
                // projects never gain more areas, because a B marker never equals 0xA0.
                if (m_listCodePara[i].para_valid == 0xA0) //工程参数
                {
                    PROJECTEXTRAINFO tempEP = new PROJECTEXTRAINFO(); //增加扩展列表信息
                    tempEP.code_ListAreaPos = new List<byte>();
                    tempEP.code_ListBeginAddress = new List<uint>();
                    tempEP.code_ListLength = new List<uint>();
                    tempEP.code_ListFileName = new List<string>();

                    tempEP.code_ListAreaPos.Add(m_listCodeStoragePos[i]);
                    tempEP.code_ListBeginAddress.Add(m_listCodePara[i].code_begin_addr);
                    tempEP.code_ListLength.Add(m_listCodePara[i].code_length);
                    tempEP.code_ListFileName.Add(m_listCodeFileName[i]);

                    // The project name comes from the area's project descriptor field, trimmed at
                    // its first NUL below.
                    tempEP.project_name = Encoding.Default.GetString(m_listCodePara[i].project_descriptor_name);
                    if (tempEP.project_name.IndexOf("\0") != -1)
                        tempEP.project_name = tempEP.project_name.Substring(0, tempEP.project_name.IndexOf("\0"));
                    //多余空位置0，只保留有效字符

                    m_listProjectExtraPara.Add(tempEP);
                    // The project keeps the parameters of the area that opened it; areas joining
                    // later add only their position, address, length and file name.
                    m_listProjectPara.Add(m_listCodePara[i]);
                }
                else if (m_listCodePara[i].para_valid >= 0xB0 && m_listCodePara[i].para_valid <= 0xBF) //代码活着数据有效性检测
                {
                    //在拼装的工程内找到与其相同的项目标识，然后增加其附属信息
                    for (j = 0; j < m_listProjectPara.Count; j++)
                    {
                        // A B area joins the first project with the identical marker, e.g. two
                        // areas marked 0xB1 become one project with two files, while an area
                        // marked 0xB2 starts a separate one.
                        if (m_listCodePara[i].para_valid == m_listProjectPara[j].para_valid)
                        {
                            m_listProjectExtraPara[j].code_ListAreaPos.Add(m_listCodeStoragePos[i]);
                            m_listProjectExtraPara[j].code_ListBeginAddress.Add(m_listCodePara[i].code_begin_addr);
                            m_listProjectExtraPara[j].code_ListLength.Add(m_listCodePara[i].code_length);
                            m_listProjectExtraPara[j].code_ListFileName.Add(m_listCodeFileName[i]);
                            break;
                        }
                    }

                    //如果遍历完列表没有找到对应有效性的工程，新建工程
                    if (m_listProjectPara.Count == j)
                    {
                        // j reaches the list count only when the search loop ran out without a
                        // break, meaning no project with this marker exists yet. This area then
                        // opens one, and its name and parameters stand for the whole group.
                        PROJECTEXTRAINFO tempEP = new PROJECTEXTRAINFO();//此结构体 保存工程名称
                        tempEP.code_ListAreaPos = new List<byte>();
                        tempEP.code_ListBeginAddress = new List<uint>();
                        tempEP.code_ListLength = new List<uint>();
                        tempEP.code_ListFileName = new List<string>();

                        tempEP.code_ListAreaPos.Add(m_listCodeStoragePos[i]);
                        tempEP.code_ListBeginAddress.Add(m_listCodePara[i].code_begin_addr);
                        tempEP.code_ListLength.Add(m_listCodePara[i].code_length);
                        tempEP.code_ListFileName.Add(m_listCodeFileName[i]);

                        tempEP.project_name = Encoding.Default.GetString(m_listCodePara[i].project_descriptor_name);
                        if (tempEP.project_name.IndexOf("\0") != -1)
                            tempEP.project_name = tempEP.project_name.Substring(0, tempEP.project_name.IndexOf("\0"));
                        //去掉尾空字符

                        m_listProjectExtraPara.Add(tempEP);
                        m_listProjectPara.Add(m_listCodePara[i]);
                    }
                }
            }
        }

        //更新已下载烧录次数
        private void UpdataDownloadTimes(byte binType, byte binPos, uint totalTimes)
        {
            // binType and binPos are passed to the device unchanged as read by
            // UpdataDownloadProject; totalTimes is the project's limit, where 0xffffffff means
            // unlimited.
            int successTimes = 0;
            int downloadTimes = 0;
            int resultTimes = 0;

            // Selector 0x00 fills the success count and selector 0x02 the attempt count; if either
            // query fails, SetDownloadTimeNull blanks the counters and nothing else is shown.
            byte result = m_CLinkInterface.ATLINKGetDownloadTimes(binType, binPos, 0x00, out successTimes);
            if (result != ATLINKLIB.SUCCESS)
            {
                SetDownloadTimeNull();
                return;
            }

            result = m_CLinkInterface.ATLINKGetDownloadTimes(binType, binPos, 0x02, out downloadTimes);
            if (result != ATLINKLIB.SUCCESS)
            {
                SetDownloadTimeNull();
                return;
            }

            // In the unlimited case only attempts and successes are written; the failed and
            // remaining boxes keep their previous text.
            if (totalTimes == 0xffffffff)
            {
                label_DownLoadAllTimes.Text = "Unlimited";
                textBox_DownloadedTimes.Text = downloadTimes.ToString();
                textBox_SuccessTimes.Text = successTimes.ToString();
            }
            else
            {
                // Remaining is limit minus attempts and failed is attempts minus successes, e.g. a
                // limit of 100 with 30 attempts and 28 successes shows 70 remaining and 2 failed.
                resultTimes = (int)totalTimes - downloadTimes;
                label_DownLoadAllTimes.Text = totalTimes.ToString();
                textBox_DownloadedTimes.Text = downloadTimes.ToString();
                textBox_SuccessTimes.Text = successTimes.ToString();
                textBox_FailedTimes.Text = (downloadTimes - successTimes).ToString();
                textBox_ResidualTimes.Text = resultTimes.ToString();
            }
        }

        //更新当前要下载的项目
        private bool UpdataDownloadProject(out int indexN)
        {
            // Returns true and sets indexN to the project index the device reports as active;
            // indexN stays -1 whenever false is returned. The download combo lists projects in the
            // same order, so this index is also its item index.
            byte tempCodeType = 0x00;
            byte tempCodePos = 0x00;
            byte result = 0x00;
            int i;

            indexN = -1;

            //获取要下载的项目信息
            result = m_CLinkInterface.ATLINKGetDownloadCodeIndex(out tempCodeType, out tempCodePos);
            // A failed query returns false without touching any control.
            if (result != ATLINKLIB.SUCCESS)  return false; //读不到当前下载列表

            // Type 0xff means no project is active. The last combo item is selected, which is the
            // None entry appended by UpdataProjectParamDisplay, and the counters are blanked.
            if (tempCodeType == 0xff)
            {
                comboBox_DownloadProject.SelectedIndex = comboBox_DownloadProject.Items.Count - 1;//选择空
                SetDownloadTimeNull(); //清空下载次数
                return false;
            }

            //找出对应的项目参数，即相同的项目类型和相同的代码位置
            for (i = 0; i < m_listProjectPara.Count; i++)
            {
                // An 0xA0 project matches when its marker equals the type and the reported
                // position is one of its areas. A B project matches when the position equals its
                // area count, the same rule InitATLinkOfflineCodeConfig uses when setting the
                // index.
                if (tempCodeType == 0xA0)  //工程参数
                {
                    if (m_listProjectPara[i].para_valid == tempCodeType && m_listProjectExtraPara[i].code_ListAreaPos.Contains(tempCodePos))
                    {
                        indexN = i;
                        // The counters are refreshed for the matched project before returning.
                        UpdataDownloadTimes(tempCodeType, tempCodePos, m_listProjectPara[i].limited_times);
                        return true;
                    }
                }
                else //代码
                {
                    if (m_listProjectPara[i].para_valid == (tempCodeType) && m_listProjectExtraPara[i].code_ListAreaPos.Count == tempCodePos)
                    {
                        indexN = i;
                        UpdataDownloadTimes(tempCodeType, tempCodePos, m_listProjectPara[i].limited_times);
                        return true;
                    }
                }
            }

            // No project fits the reported type and position, so the caller keeps its current
            // selection.
            return false;
        }

        //更新列表参数显示
        private void UpdataProjectParamDisplay(int dispIndex)
        {
            // dispIndex names the project to show unless a project name matches
            // m_CurrentProjectName; a value at or past the project count leaves nothing selected
            // and no settings loaded.
            int i;

            m_projectFileMode = false; //复位为从格式文件获取工程信息
            m_projectFileVersion = 0;  //复位文件版本信息

            //恢复控件显示状态（重新赋值为有效）
            checkBox_EncryptionTransmit.Enabled = true;
            // The user system data file text, its path and its loaded bytes are all cleared, so a
            // project loaded here never carries over a file picked earlier.
            txt_UserSystemDataFile.Text = string.Empty;
            m_UserSystemDataFilePath = string.Empty;
            m_UserSystemData = null;
            cbox_EnableFAP.Enabled = true;
            comboBox_FAPLevel.Enabled = true;

            comboBox_ProjectName.Items.Clear();  //清空列表下拉框

            comboBox_ProjectName.Text = string.Empty; //清空列表下拉框的文字
            comboBox_DownloadProject.Items.Clear();  //清空下拉框
            textBox_OTPDataFile.Text = string.Empty;
            SetProjectFileStatusInfo1(string.Empty); //清除文件状态信息栏
            SetProjectFileStatusInfo2(string.Empty); //清除文件状态信息栏



            // Both combos receive names in project list order, so a combo index equals a project
            // index. The loop does not stop at a match, so if several projects share
            // m_CurrentProjectName, the last one is shown.
            for (i = 0; i < m_listProjectExtraPara.Count; i++)
            {
                comboBox_ProjectName.Items.Add(m_listProjectExtraPara[i].project_name); //加载列表名称到下拉框
                comboBox_DownloadProject.Items.Add(m_listProjectExtraPara[i].project_name);//加载列表到下载下拉框
                //如果读取目标板上的烧录信息，则显示匹配的项目
                if (m_CurrentProjectName == m_listProjectExtraPara[i].project_name)
                {
                    dispIndex = i;

                }

            }
            // The None entry is always last, and this method and UpdataDownloadProject find it by
            // position as Items.Count - 1.
            comboBox_DownloadProject.Items.Add(CInfoStringName.GetInfoString("None_Info"));

            if (dispIndex < m_listProjectExtraPara.Count)
                comboBox_ProjectName.SelectedIndex = dispIndex; //选中对应的项目显示 默认选中第一个
            else
                comboBox_ProjectName.SelectedIndex = -1;

            // None is preselected so it stays selected whenever the device reports no matching
            // active project.
            comboBox_DownloadProject.SelectedIndex = comboBox_DownloadProject.Items.Count - 1; //默认先不选可烧录列表

            //更新当前需要烧录的列表
            int downloadIndex;
            // The active-project label then copies whatever the download combo shows, and it turns
            // red only when None is selected.
            if (UpdataDownloadProject(out downloadIndex) == true)
                comboBox_DownloadProject.SelectedIndex = downloadIndex;
            //否则显示空

            //更新已下载烧录信息
            label_activeProject1.Text = comboBox_DownloadProject.Text;

            //根据当前选择的下载烧录列表更新其文字颜色
            //当前选中的不是串口按键下拉选项内的NULL选项，则全绿色
            label_activeProject1.ForeColor = (comboBox_DownloadProject.SelectedIndex == comboBox_DownloadProject.Items.Count - 1) ? Color.Red : Color.Green;

            //根据当前选中的项目显示参数信息
            for (i = 0; i < m_listProjectPara.Count; i++)
            {
                //找出对应的当前加载项
                if (dispIndex == i)
                {
                    //显示描述信息
                    textBox_Descriptor.Text = Encoding.Default.GetString(m_listProjectPara[i].project_descriptor_name);
                    // The description box shows the project descriptor field cut at its first NUL,
                    // as the names are in UpdataProjectParam.
                    if (textBox_Descriptor.Text.IndexOf("\0") != -1)
                        textBox_Descriptor.Text = textBox_Descriptor.Text.Substring(0, textBox_Descriptor.Text.IndexOf("\0"));

                    //显示MCU类型及设备型号
                    MCUSERIALS serials = (MCUSERIALS)(int)((m_listProjectPara[i].mcu_type >> OFFLINE_FILENAME_DESCRIP_LENGTH) & 0xff);
                    // The series code is the byte of mcu_type just above the low
                    // OFFLINE_FILENAME_DESCRIP_LENGTH bits, taken by the shift and the 0xff mask;
                    // it chooses both the product entry and the MCU type entry.
                    int mcu_index;
                    int type_index;

                    mcu_index = GetProductIndexFromSerials(serials);
                    if (mcu_index < 0)
                        comboBox_MCUProductType.SelectedIndex = -1;//未匹配到
                    else
                        comboBox_MCUProductType.SelectedIndex = mcu_index;//匹配到则更新

                    //获取系列名
                    type_index = GetMCUIndexFromSerials(serials);

                    // The type list is rebuilt from the chosen product before type_index is
                    // applied, because that index refers to this product's list.
                    if (comboBox_MCUProductType.SelectedIndex != -1)
                    {
                        int k, n;
                        //类型加载完毕
                        n = ShareParameter.ProductMCUTypeList[mcu_index].Length;
                        comboBox_MCUType.Items.Clear();
                        for (k = 0; k < n; k++)
                        {
                            comboBox_MCUType.Items.Add(ShareParameter.ProductMCUTypeList[mcu_index][k]);
                        }
                        //通过串号筛选和查找MCU类型
                        comboBox_MCUType.SelectedIndex = type_index;
                    }

                    //通过MCU串号找到MCU系列名索引
                    int tempN;
                    // tempN, the series index looked up from the type name now shown, drives the
                    // capability checks, the Slib dispatch below and the flash size lookup inside
                    // the Slib helpers.
                    tempN = GetMCUIndexFromSerialsName(comboBox_MCUType.Text);
                    UpdateSlibNameDisplay(tempN);//更新Slib选项

                    // The part list is reloaded for the series. The first part is the default, and
                    // it is replaced by the part whose DeviceIDList entry equals the full
                    // mcu_type.
                    if (comboBox_MCUType.SelectedIndex != -1)
                    {
                        int k, n;
                        //序列类型加载完毕
                        n = ShareParameter.DevicePartNoList[tempN].Length;
                        comboBox_MCUDeviceType.Items.Clear();
                        for (k = 0; k < n; k++)
                        {
                            comboBox_MCUDeviceType.Items.Add(ShareParameter.DevicePartNoList[tempN][k]);
                        }

                        //通过串号型号筛选和查找设备型号
                        comboBox_MCUDeviceType.SelectedIndex = 0;
                        for (k = 0; k < n; k++)
                        {
                            if (m_listProjectPara[i].mcu_type == ShareParameter.DeviceIDList[tempN][k])
                            {
                                comboBox_MCUDeviceType.SelectedIndex = k;
                                break;
                            }
                        }
                    }

                    //显示有效的文件名列表
                    AddProjectDataInfoToUIList(m_listProjectExtraPara[i].code_ListFileName, m_listProjectExtraPara[i].code_ListBeginAddress, m_listProjectExtraPara[i].code_ListLength, m_listProjectExtraPara[i].code_ListAreaPos);

                    //显示下载次数
                    if (m_listProjectPara[i].limited_times == 0xffffffff)
                    {
                        // 0xffffffff in limited_times means unlimited, so the limit box is
                        // unticked and shows 0; any other value ticks it and shows the number.
                        checkBox_DownloadTimes.Checked = false;
                        textBox_DownloadTimes.Text = 0.ToString();
                    }
                    else
                    {
                        checkBox_DownloadTimes.Checked = true;
                        textBox_DownloadTimes.Text = m_listProjectPara[i].limited_times.ToString();
                    }

                    //显示存储区数据擦除选项
                    if (m_listProjectPara[i].erase_option == 0) comboBox_EraseOption.SelectedIndex = 0; //不擦除
                    else if (m_listProjectPara[i].erase_option == 3) comboBox_EraseOption.SelectedIndex = 2;//小扇区擦除
                    else comboBox_EraseOption.SelectedIndex = 1;//整片擦除，默认

                    //显示下载后数据核对选项
                    if (m_listProjectPara[i].verify_option == 0x01) checkBoxVerify.Checked = true;
                    else checkBoxVerify.Checked = false;


                    ///显示MCU属性信息
                    //FAP使能选项
                    if (m_listProjectPara[i].FAP_Enable == 1)
                    {
                        // FAP_Enable 1 selects the first level entry and 2 the second; any other
                        // value unticks the box and leaves the level selection as it was.
                        cbox_EnableFAP.Checked = true;
                        comboBox_FAPLevel.SelectedIndex = 0;
                    }
                    else if (m_listProjectPara[i].FAP_Enable == 2)
                    {

                        cbox_EnableFAP.Checked = true;
                        comboBox_FAPLevel.SelectedIndex = 1;
                    }
                    else cbox_EnableFAP.Checked = false;

                    //设置FAP等级下拉菜单是否可见
                    if (MCUHaveFAPLevel2(tempN))
                    {
                        // The level combo is shown only for series that support the second level.
                        comboBox_FAPLevel.Visible = true;
                    }
                    else
                    {
                        comboBox_FAPLevel.Visible = false;
                    }

                    //设置AP模式选项是否可见
                    if (MCUHaveAPMode(tempN))
                    {
                        checkBox_APMode.Visible = true;
                        label_APModeKey2.Visible = true;
                        textBox_APModeKey.Visible = true;
                        label_APModeKey.Visible = true;

                        // The four key bytes are combined most significant first, e.g. 0x12, 0x34,
                        // 0x56, 0x78 gives 0x12345678, shown as "12345678". An all-zero or
                        // all-ones key counts as unset and leaves AP mode unticked.
                        UInt32 tempApKey = (((UInt32)m_listProjectPara[i].sys_APMode_key[0]) << 24) + (((UInt32)m_listProjectPara[i].sys_APMode_key[1]) << 16) + (((UInt32)m_listProjectPara[i].sys_APMode_key[2]) << 8) + (m_listProjectPara[i].sys_APMode_key[3]);
                        if (tempApKey == 0 || tempApKey == 0xffffffff)
                        {
                            checkBox_APMode.Checked = false;
                            textBox_APModeKey.Text = string.Empty;
                        }
                        else
                        {
                            checkBox_APMode.Checked = true;
                            textBox_APModeKey.Text = tempApKey.ToString("X8");
                        }
                    }
                    else
                    {
                        checkBox_APMode.Visible = false;
                        label_APModeKey2.Visible = false;
                        textBox_APModeKey.Visible = false;
                        label_APModeKey.Visible = false;
                    }

                    //加密传输调整
                    if (MCUHaveEncryptionTransmit(tempN))
                    {
                        // On series without encrypted transfer the box is unticked and disabled
                        // here; its ticked state is still set again from Encryption_flag further
                        // down.
                        checkBox_EncryptionTransmit.Enabled = true;
                    }
                    else
                    {
                        checkBox_EncryptionTransmit.Checked = false;
                        checkBox_EncryptionTransmit.Enabled = false;
                    }

                    //复位运行条件状态限制
                    checkBox_runCanBeEnable();


                    // For this and the other one-byte flags below, only the value 0x01 ticks the
                    // box.
                    if (m_listProjectPara[i].reset_and_run_option == 0x01) checkBox_ResetRun.Checked = true;
                    else checkBox_ResetRun.Checked = false;

                    //复位方式
                    if (m_listProjectPara[i].reset_mode < comboBox_ResetOption.Items.Count)
                    {
                        // reset_mode is used directly as the combo index, and only when it is in
                        // range; otherwise the previous selection stays.
                        comboBox_ResetOption.SelectedIndex = (int)m_listProjectPara[i].reset_mode;
                    }

                    if (m_listProjectPara[i].Encryption_flag == 0x01) checkBox_EncryptionTransmit.Checked = true;
                    else checkBox_EncryptionTransmit.Checked = false;

                    //烧写用户系统数据
                    if (m_listProjectPara[i].opt_data_flag == 0x01) cbox_writeUserSystemData.Checked = true;
                    else cbox_writeUserSystemData.Checked = false;

                    //烧写序列号
                    if (cbox_writeSN.Checked) EnableSNParamDisplay(true);
                    else EnableSNParamDisplay(false);

                    // The SN fields are first enabled from the box's previous state and then set
                    // again from sn_flag, so the final state follows sn_flag alone.
                    if (m_listProjectPara[i].sn_flag == 0x01)
                    {
                        cbox_writeSN.Checked = true;
                        EnableSNParamDisplay(true);
                    }
                    else
                    {
                        cbox_writeSN.Checked = false;
                        EnableSNParamDisplay(false);
                    }

                    // Address, start value and step are shown as eight uppercase hex digits
                    // whatever the flag says.
                    textBox_SNAddr.Text = m_listProjectPara[i].sn_addr.ToString("X8");
                    textBox_SNNum.Text = m_listProjectPara[i].sn_initial_val.ToString("X8");
                    textBox_SNStep.Text = m_listProjectPara[i].sn_inc_val.ToString("X8");

                    //烧写MAC
                    if (cbox_writeMac.Checked) EnableMacParamDisplay(true);
                    else EnableMacParamDisplay(false);

                    // As with SN, the MAC fields end up following mac_flag alone.
                    if (m_listProjectPara[i].mac_flag == 0x01)
                    {
                        cbox_writeMac.Checked = true;
                        EnableMacParamDisplay(true);
                    }
                    else
                    {
                        cbox_writeMac.Checked = false;
                        EnableMacParamDisplay(false);
                    }

                    string[] tempMac = new string[6];
                    for (int j = 0; j < 6; j++)
                    {
                        // Byte j, counted from the low end, goes to slot 5 - j, so the six low
                        // bytes appear most significant first, e.g. 0x001122334455 gives 00 11 22
                        // 33 44 55 in boxes 1 to 6.
                        byte tempMacN = (byte)((m_listProjectPara[i].mac_initial_val >> (8 * j)) & 0xff);
                        tempMac[5 - j] = tempMacN.ToString("X2");//转换对应的MAC值
                    }

                    if (tempMac.Count() == 6)//如果转换完毕
                    {
                        // Each slot is parsed back as hex and formatted with X2, which gives the
                        // same two uppercase digits.
                        textBox_Mac1.Text = ShareParameter.IntParse(tempMac[0], NumberStyles.HexNumber).ToString("X2");
                        textBox_Mac2.Text = ShareParameter.IntParse(tempMac[1], NumberStyles.HexNumber).ToString("X2");
                        textBox_Mac3.Text = ShareParameter.IntParse(tempMac[2], NumberStyles.HexNumber).ToString("X2");
                        textBox_Mac4.Text = ShareParameter.IntParse(tempMac[3], NumberStyles.HexNumber).ToString("X2");
                        textBox_Mac5.Text = ShareParameter.IntParse(tempMac[4], NumberStyles.HexNumber).ToString("X2");
                        textBox_Mac6.Text = ShareParameter.IntParse(tempMac[5], NumberStyles.HexNumber).ToString("X2");
                    }

                    //MAC地址自增方向
                    cbox_AutoIncrease.Checked = Convert.ToBoolean(m_listProjectPara[i].mac_auto_inc);

                    //显示SPIM相关参数
                    string tempS = string.Empty;
                    char[] tempC = new char[16];

                    //使用转义拷贝
                    for (int j = 0; j < 16; j++)
                    {
                        // Each of the 16 descriptor bytes becomes one char, NULs included, which
                        // is why the matching below uses Contains rather than equality.
                        tempC[j] = (char)(m_listProjectPara[i].spim_descriptor_name[j]);
                        tempS += tempC[j];
                    }

                    //根据SPIM的描述匹配SPIM的型号显示
                    int kk;
                    for (kk = 0; kk < comboBoxFlashType.Items.Count; kk++)
                    {
                        // The first combo item whose text occurs anywhere in the descriptor is
                        // chosen, so item order decides between names where one contains another.
                        if (tempS.Contains(comboBoxFlashType.Items[kk].ToString()))
                        {
                            comboBoxFlashType.SelectedIndex = kk;
                            break;
                        }
                    }

                    // kk equals the item count only when no item matched.
                    if (kk == comboBoxFlashType.Items.Count) comboBoxFlashType.SelectedIndex = -1;

                    //SPIM容量
                    if (comboBoxFlashType.SelectedIndex == -1)
                    {
                        comboBox_SPIMSize.SelectedIndex = -1;
                    }
                    else
                    {
                        // spim_size is in bytes and is shown as whole megabytes, e.g. 16777216
                        // gives "16MB"; the integer division truncates, so 1.5 MB becomes "1MB".
                        uint tempN3 = (m_listProjectPara[i].spim_size / 1024 / 1024);
                        string tempSS = tempN3.ToString() + "MB";
                        comboBox_SPIMSize.SelectedItem = tempSS;
                    }

                    //SPIM基地址
                    textBoxFLASHDA.Text = m_listProjectPara[i].spim_da.ToString("X8");

                    //重映射选项
                    byte tempRemapping = 0;
                    // Only the low two bits of spim_info are read: 0 selects the first remap
                    // button and 1 to 3 select the second, e.g. 0x06 gives 2 and selects the
                    // second.
                    tempRemapping = (byte)(m_listProjectPara[i].spim_info & 0x03);
                    if (tempRemapping == 0) //不重映射
                    {
                        radioButton_OffLineRemap0.Checked = true;
                        radioButton_OffLineRemap1.Checked = false;
                    }
                    else //重映射
                    {
                        radioButton_OffLineRemap0.Checked = false;
                        radioButton_OffLineRemap1.Checked = true;
                    }


                    //显示slib相关参数
                    switch (tempN)
                    {
                        // Series that share a helper are grouped under one call, and every branch
                        // ends with SlibParamDisplayControl(false, false).
                        case AT32F413_OFFLINE_INDEX://AT32F413的Slib
                            InitProjectSlibParam_413(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;

                        case AT32F415_OFFLINE_INDEX://AT32F415的Slib
                        case AT32WB415_OFFLINE_INDEX:

                            InitProjectSlibParam_415(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;


                        case AT32F403_OFFLINE_INDEX://AT32F403 参数同403A
                        case AT32F403A_OFFLINE_INDEX://AT32F403A 参数同403A
                        case AT32A403A_OFFLINE_INDEX://AT32A403A 参数同403A
                            InitProjectSlibParam_F403AF407(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;

                        case AT32F421_OFFLINE_INDEX://AT32F421
                            InitProjectSlibParam_F421_F425_L021(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;

                        case AT32F435_OFFLINE_INDEX://AT32F435 参数同437
                        case AT32F437_OFFLINE_INDEX://AT32F437
                            InitProjectSlibParam_F435F437(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;

                        case AT32F425_OFFLINE_INDEX://AT32F425 
                            InitProjectSlibParam_F421_F425_L021(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;

                        case AT32F423_OFFLINE_INDEX://AT32F423 参数同F423
                        case AT32A423_OFFLINE_INDEX://AT32A423 参数同F423A
                        case AT32F405_OFFLINE_INDEX://AT32F405 参数同405
                        case AT32F402_OFFLINE_INDEX://AT32F402 参数同402
                        case AT32F490_OFFLINE_INDEX://AT32F490 参数同F490
                            InitProjectSlibParam_F423_A423_F405_F402_F490(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;


                        case AT32F455_OFFLINE_INDEX://AT32F455 参数同457
                        case AT32F456_OFFLINE_INDEX://AT32F456 参数同457
                        case AT32F457_OFFLINE_INDEX://AT32F457
                            InitProjectSlibParam_F455_F456_F457(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;

                        case AT32L021_OFFLINE_INDEX://AT32L021
                            InitProjectSlibParam_F421_F425_L021(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;

                        case AT32M412_OFFLINE_INDEX://AT32M412 参数同M416
                        case AT32M416_OFFLINE_INDEX://AT32M416 
                        case AT32G412_OFFLINE_INDEX://AT32G412
                            InitProjectSlibParam_M412_M416_G412(tempN, i);
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;

                        case AT32F422_OFFLINE_INDEX://AT32F422
                        case AT32F426_OFFLINE_INDEX://AT32F426
                            InitProjectSlibParam_F422_426(tempN, i);//F422~426
                            SlibParamDisplayControl(false, false);//禁mcu使能控件
                            break;

                        // Series without a case get every Slib control reset, so values from a
                        // previously shown project do not remain.
                        default:
                            checkBox_DisableSlib.Checked = false;//取消勾选控件
                            checkBox_EnableSlib.Checked = false;
                            textBox_SlibPassword_Disable.Text = string.Empty;//清空密码
                            textBox_SlibPassword_Enable.Text = string.Empty;
                            comboBox_StartSector.SelectedIndex = -1;
                            comboBox_StartDataSector.SelectedIndex = -1;
                            comboBox_EndSector.SelectedIndex = -1;

                            comboBox_SlibPosInMCU.SelectedIndex = -1;
                            SlibParamDisplayControl(false, false);//禁mcu使能控件

                            break;
                    }

                    // port_select 0 and 1 map to the first two interface entries; any other value
                    // leaves the combo unselected.
                    if (m_listProjectPara[i].port_select == 0) comboBox_DownloadInterface_config.SelectedIndex = 0;//串口1
                    else if (m_listProjectPara[i].port_select == 1) comboBox_DownloadInterface_config.SelectedIndex = 1;//其他串口
                    else comboBox_DownloadInterface_config.SelectedIndex = -1;//无效


                    // Stored BLE erase codes 0 to 3 map to combo indexes 3, 0, 1 and 2; any other
                    // code leaves the current selection unchanged.
                    if (m_listProjectPara[i].spi_ble_erase_option == 0x00) comboBox_BLE_EraseOptions.SelectedIndex = 3;//Nothing
                    else if (m_listProjectPara[i].spi_ble_erase_option == 0x01) comboBox_BLE_EraseOptions.SelectedIndex = 0;//Part_erase
                    else if (m_listProjectPara[i].spi_ble_erase_option == 0x02) comboBox_BLE_EraseOptions.SelectedIndex = 1;//Full_erase
                    else if (m_listProjectPara[i].spi_ble_erase_option == 0x03) comboBox_BLE_EraseOptions.SelectedIndex = 2;//Smaller_sector_erase

                    if (m_listProjectPara[i].spi_ble_protect == 0x01)
                    {
                        checkBox_BLE_EnableFAP.Checked = true;
                    }
                    else
                    {
                        checkBox_BLE_EnableFAP.Checked = false;
                    }

                    // The SPIM and BLE checks run last so they see every value set above.
                    EnableSPIMParamCheck();//更新全局使能区显示
                    EnableBLEParamCheck();//更新全局使能区显示
                }

            }

            // The save button is disabled after every load, including when no project was shown.
            button_SaveProject.Enabled = false;//保存视图关闭
        }

        //根据芯片类型调用不同初始化sector
        private void InitProjectSlibParam_413(int Mcu_type, int pIndex)
        {

            // pIndex is the project list index and Mcu_type the series index. The disable password
            // is shown as eight hex digits only when slib_disable_flag is non-zero.
            if (m_listProjectPara[pIndex].slib_disable_flag == 0)
            {
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                textBox_SlibPassword_Disable.Text = m_listProjectPara[pIndex].slib_disable_password.ToString("X8");
            }
            // Stored sector numbers are offset from combo indexes by flashtype: 2 by default, or 4
            // when the part's flash is under 0x40000 bytes.
            int flashtype = 2;//flash向下偏移的类型
            // The flash size comes from the part selected in comboBox_MCUDeviceType, so
            // UpdataProjectParamDisplay selects the part before calling this helper.
            UInt32 flashsize = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];

            //MCU系列小于256k的处理
            if (flashsize < 0x40000)
            {
                flashtype = 4;
            }
            // The sector combo item counts used in the range checks below are read after this call
            // with the part's flash size.
            InitSlibSector_Mainflash_F413((int)(flashsize));



            // With slib_enable_flag at zero, the position, the password and all three sector
            // selections are cleared.
            if (m_listProjectPara[pIndex].slib_enable_flag == 0)
            {
                comboBox_SlibPosInMCU.SelectedIndex = -1;
                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;
                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;

            }
            else
            {
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                // Combo index is the stored sector minus flashtype, e.g. start sector 10 with
                // flashtype 2 selects index 8; a result below 0 or past the list selects nothing.
                int tempN = (int)(m_listProjectPara[pIndex].slib_startsector - flashtype);
                if ((tempN < comboBox_StartSector.Items.Count) && (tempN >= 0))
                    comboBox_StartSector.SelectedIndex = tempN;
                else
                    comboBox_StartSector.SelectedIndex = -1;

                tempN = (int)(m_listProjectPara[pIndex].slib_startdatasector - flashtype);
                // 0x7ff in the data start field selects the last list entry directly, without the
                // offset.
                if ((uint)m_listProjectPara[pIndex].slib_startdatasector == 0x7ff)
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                else if ((tempN < comboBox_StartDataSector.Items.Count) && (tempN >= 0))
                    comboBox_StartDataSector.SelectedIndex = tempN;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;

                // The end sector uses the same offset and bounds rule as the start sector.
                tempN = (int)(m_listProjectPara[pIndex].slib_endsector - flashtype);
                if ((tempN < comboBox_EndSector.Items.Count) && (tempN >= 0))
                    comboBox_EndSector.SelectedIndex = tempN;
                else
                    comboBox_EndSector.SelectedIndex = -1;
            }

        }


    }
}
