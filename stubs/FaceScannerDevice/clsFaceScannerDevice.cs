/*
 * Stand-in for the face scanner's native SDK: the terminal is the text file Devices/<ip>.txt beside
 * the program (ip_address of the device info, loopback only; no file means unreachable), one
 * clocking per line "userid,yyyy-MM-dd HH:mm:ss", one line "time=yyyy-MM-dd HH:mm:ss" for its clock
 * and one line per user: employee id="1" name="A" password="" authority="0" card_num=""
 * calid="" check_type="face" face_data="..." (id first, face_data last).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace TAWindowsService
{
    public class clsFaceScannerDevice
    {
        const string Fmt = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// uFlags is ignored here: the block comes from Marshal.AllocHGlobal and is never
        /// zero-filled, unlike Win32 GlobalAlloc with GMEM_ZEROINIT.
        /// </summary>
        public static IntPtr GlobalAlloc(int uFlags, int dwBytes) { return Marshal.AllocHGlobal(dwBytes); }
        /// <summary>
        /// Returns the handle itself and keeps no lock count. Win32 GlobalLock returns a pointer to
        /// the block, which differs from the handle for moveable memory.
        /// </summary>
        public static IntPtr GlobalLock(IntPtr hMem) { return hMem; }
        /// <summary>
        /// True for any non-null handle, whereas Win32 GlobalUnlock returns zero once the lock
        /// count reaches zero.
        /// </summary>
        public static bool GlobalUnlock(IntPtr hMem) { return hMem != IntPtr.Zero; }
        public static IntPtr GlobalFree(IntPtr hMem)
        {
            if (hMem != IntPtr.Zero) Marshal.FreeHGlobal(hMem);
            return IntPtr.Zero;
        }

        public static void HwDev_Finish(ref IntPtr pRecvBuf)
        {
            GlobalFree(pRecvBuf);
            pRecvBuf = IntPtr.Zero;
        }

        static Dictionary<string, string> Fields(string text)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(text, @"(\w+)\s*=\s*""([^""]*)"""))
                d[m.Groups[1].Value] = m.Groups[2].Value;
            return d;
        }

        public static int HwDev_Execute(string pDevInfoBuf, int nDevInfoLen, IntPtr pSendBuf, int nSendLen, ref IntPtr pRecvBuf, ref UInt32 pRecvLen, Delegate pFuncTotalDone)
        {
            Dictionary<string, string> dev = Fields(pDevInfoBuf);
            string cmd = Marshal.PtrToStringAnsi(pSendBuf, nSendLen);
            string name = cmd.Substring(0, Math.Max(cmd.IndexOf('('), 0));
            Dictionary<string, string> args = Fields(cmd);
            string ipText, file = null;
            IPAddress ip;
            if (dev.TryGetValue("ip_address", out ipText) && IPAddress.TryParse(ipText, out ip) && IPAddress.IsLoopback(ip))
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices", ipText + ".txt");
            int ret = 0;
            StringBuilder reply = new StringBuilder();
            if (file == null || !File.Exists(file))
            {
                ret = -1;
                reply.Append("Return(result=\"fail\" reason=\"not connected\")");
            }
            else
            {
                List<string> lines = File.ReadAllLines(file).ToList();
                Func<string, bool> isClocking = l => !l.StartsWith("time=") && !l.StartsWith("employee ") && l.Split(',').Length == 2;
                switch (name)
                {
                    case "GetRecord":
                        DateTime from = DateTime.ParseExact(args["start_time"], Fmt, CultureInfo.InvariantCulture);
                        DateTime to = DateTime.ParseExact(args["end_time"], Fmt, CultureInfo.InvariantCulture);
                        reply.Append("Return(result=\"success\" dev_id=\"" + dev["dev_id"] + "\"\r\n");
                        foreach (string l in lines.Where(isClocking))
                        {
                            string[] f = l.Split(',');
                            DateTime t;
                            if (DateTime.TryParseExact(f[1].Trim(), Fmt, CultureInfo.InvariantCulture, DateTimeStyles.None, out t) && t >= from && t <= to)
                                reply.Append("time=\"" + t.ToString(Fmt) + "\" id=\"" + f[0].Trim() + "\"\r\n");
                        }
                        reply.Append(")");
                        break;
                    case "DeleteAllRecord":
                        lines.RemoveAll(l => isClocking(l));
                        reply.Append("Return(result=\"success\")");
                        break;
                    case "SetDeviceInfo":
                        lines.RemoveAll(l => l.StartsWith("time="));
                        lines.Add("time=" + DateTime.ParseExact(args["time"], Fmt, CultureInfo.InvariantCulture).ToString(Fmt));
                        reply.Append("Return(result=\"success\")");
                        break;
                    case "GetEmployeeID":
                        reply.Append("Return(result=\"success\"\r\n");
                        foreach (string l in lines.Where(l => l.StartsWith("employee ")))
                            reply.Append("id=\"" + Fields(l)["id"] + "\"\r\n");
                        reply.Append(")");
                        break;
                    case "GetEmployee":
                        string emp = lines.FirstOrDefault(l => l.StartsWith("employee ") && Fields(l)["id"] == args["id"]);
                        if (emp == null)
                        {
                            ret = 1;
                            reply.Append("Return(result=\"fail\" reason=\"no such employee\")");
                            break;
                        }
                        int face = emp.IndexOf("face_data=");
                        reply.Append("Return(result=\"success\" " + emp.Substring(9, (face < 0 ? emp.Length : face) - 9).Trim() + "\r\n");
                        if (face >= 0) reply.Append(emp.Substring(face).Trim() + "\r\n");
                        reply.Append(")");
                        break;
                    case "SetEmployee":
                        lines.RemoveAll(l => l.StartsWith("employee ") && Fields(l)["id"] == args["id"]);
                        lines.Add("employee " + string.Join(" ", args.Select(a => a.Key + "=\"" + a.Value + "\"")));
                        reply.Append("Return(result=\"success\")");
                        break;
                    default:
                        ret = -1;
                        reply.Append("Return(result=\"fail\" reason=\"unknown command\")");
                        break;
                }
                if (name.StartsWith("Set") || name.StartsWith("Delete")) File.WriteAllLines(file, lines);
            }
            pRecvLen = (UInt32)Encoding.Default.GetByteCount(reply.ToString());
            pRecvBuf = Marshal.StringToHGlobalAnsi(reply.ToString());
            return ret;
        }
    }
}
