using System;
using System.Windows.Forms;
using System.Security.Permissions;

namespace TAWindowsService
{
    /// <summary>
    /// 进度条显示回调函数
    /// </summary>
    public delegate int CallBack(uint nTotal, uint nDone);

    /// <summary>
    /// 显示数据回调函数
    /// </summary>
    /// <param name="strDevInfo">考勤机信息</param>
    /// <param name="nStrDevInfoLen">考勤机信息长度</param>
    /// <param name="strRecvInfo">发生数据信息</param>
    /// <param name="nStrRecvInfo">发生数据信息长度</param>
    public delegate int FuncProcessData(String strDevInfo, uint nStrDevInfoLen, String strRecvInfo, uint nStrRecvInfo);
}
