/*
 * Stand-in for the hand reader SDK (RecogSys RdrAccess): the reader is the text file
 * Devices/<ip>.txt beside the program (loopback IPs only; no file means unreachable), its data log
 * one clocking per line "userid,yyyy-MM-dd HH:mm:ss" (served and removed oldest first) and its
 * clock one line "time=yyyy-MM-dd HH:mm:ss". Commands return 1 on success.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace RecogSys.RdrAccess
{
    public class RSI_TIME
    {
        public byte year, month, day, hour, minute, second;
    }

    public class RSI_ID
    {
        string id = "";
        public RSI_ID(string id) { this.id = id; }
        public string GetID() { return id; }
    }

    public class RSI_STATUS
    {
        public int dlog_rdy;
    }

    public class RSI_DATALOG
    {
        public RSI_TIME pTimestamp = new RSI_TIME();
        public RSI_ID pOperand = new RSI_ID("");
        public byte address;
    }

    public class CRsiComWinsock : IDisposable
    {
        internal string File;

        public int Connect(string host)
        {
            IPAddress ip;
            string f = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices", host + ".txt");
            File = IPAddress.TryParse(host, out ip) && IPAddress.IsLoopback(ip) && System.IO.File.Exists(f) ? f : null;
            return File == null ? 0 : 1;
        }

        public void Disconnect() { File = null; }
        public void Dispose() { File = null; }
    }

    public class CRsiNetwork : IDisposable
    {
        List<CRsiHandReader> readers = new List<CRsiHandReader>();

        public void Attach(CRsiHandReader reader) { readers.Add(reader); }
        public void Detach(CRsiHandReader reader) { readers.Remove(reader); reader.Com = null; }
        public void SetCom(CRsiComWinsock com) { readers.ForEach(r => r.Com = com); }
        public void Dispose() { readers.Clear(); }
    }

    public class CRsiHandReader : IDisposable
    {
        const string Fmt = "yyyy-MM-dd HH:mm:ss";
        internal CRsiComWinsock Com;
        byte address;

        public void SetAddress(byte address) { this.address = address; }

        List<string> Lines() { return System.IO.File.ReadAllLines(Com.File).ToList(); }

        static bool IsLog(string l) { return !l.StartsWith("time=") && l.Split(',').Length == 2; }

        public int CmdGetStatus(RSI_STATUS status)
        {
            if (Com == null || Com.File == null) return 0;
            status.dlog_rdy = Lines().Any(IsLog) ? 1 : 0;
            return 1;
        }

        public int CmdGetDatalog(RSI_DATALOG datalog)
        {
            if (Com == null || Com.File == null) return 0;
            List<string> lines = Lines();
            int i = lines.FindIndex(l => IsLog(l));
            if (i < 0) return 0;
            string[] f = lines[i].Split(',');
            lines.RemoveAt(i);
            System.IO.File.WriteAllLines(Com.File, lines);
            DateTime t;
            if (!DateTime.TryParseExact(f[1].Trim(), Fmt, CultureInfo.InvariantCulture, DateTimeStyles.None, out t)) return 0;
            datalog.pTimestamp = new RSI_TIME { year = (byte)(t.Year % 100), month = (byte)t.Month, day = (byte)t.Day, hour = (byte)t.Hour, minute = (byte)t.Minute, second = (byte)t.Second };
            datalog.pOperand = new RSI_ID(f[0].Trim());
            datalog.address = address;
            return 1;
        }

        public int CmdPutTime(RSI_TIME time, RSI_STATUS status)
        {
            if (Com == null || Com.File == null) return 0;
            List<string> lines = Lines();
            lines.RemoveAll(l => l.StartsWith("time="));
            lines.Add("time=" + new DateTime(2000 + time.year, time.month, time.day, time.hour, time.minute, time.second).ToString(Fmt));
            System.IO.File.WriteAllLines(Com.File, lines);
            return 1;
        }

        public void Dispose() { Com = null; }
    }
}
