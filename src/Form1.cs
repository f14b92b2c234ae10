/*
 * Drives a card reader through native S8ce.dll calls so a user can read or write one numbered
 * block of a card as 32 characters of text. Each button click opens the reader on the chosen port
 * and baud rate, loads a fixed key for the block's sector, selects a card, authenticates, then
 * reads or writes, logging every step to tb_msg through ShowMsg. A failing step after the reader
 * opens logs a message, closes the handle with fw_exit and stops, and a successful run also closes
 * it at the end. The block list and its change handler decide when Write is allowed.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.Sockets;


namespace SmartDeviceProject1
{
    public partial class Form1 : Form
    {
        /****锟斤拷锟斤拷使锟斤拷READER锟斤拷锟斤拷*******************/
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_init(Int16 port, Int32 baud);
        /// <summary>
        /// Each function after fw_init takes the Int32 handle it returned; the click handlers treat
        /// a return of 0 from these calls as success.
        /// </summary>
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_config_card(Int32 icdev, byte flags);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_exit(Int32 icdev);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_card(Int32 icdev, byte _Mode, ulong[] _Snr);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_load_key(Int32 icdev, byte _Mode, byte _SecNr, byte[] _NKey);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_authentication(Int32 icdev, byte _Mode, byte _SecNr);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_read(Int32 icdev, byte _Adr, byte[] _Data);
        /// <summary>
        /// These two hex-text variants are imported from umf.dll rather than S8ce.dll and take a
        /// StringBuilder or string instead of a byte array.
        /// </summary>
        [DllImport("umf.dll")]
        public static extern Int16 fw_read_hex(Int32 icdev, byte _Adr, StringBuilder _Data);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_write(Int32 icdev, byte _Adr, byte[] _Data);
        [DllImport("umf.dll")]
        public static extern Int16 fw_write_hex(Int32 icdev, byte _Adr, string _Data);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_halt(Int32 icdev);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_changeb3(Int32 icdev, byte _SecNr, byte[] _KeyA, byte[] _CtrlW, byte _Bk, byte[] _KeyB);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_initval(Int32 icdev, byte _Adr, UInt32 _Value);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_increment(Int32 icdev, byte _Adr, UInt32 _Value);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_readval(Int32 icdev, byte _Adr, UInt32[] _Value);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_decrement(Int32 icdev, byte _Adr, UInt32 _Value);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_restore(Int32 icdev, byte _Adr);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_transfer(Int32 icdev, byte _Adr);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_beep(Int32 icdev, UInt32 _Msec);
        [DllImport("S8ce.dll")]
        public static extern Int32 fw_getver(Int32 icdev, byte[] buff);
        [DllImport("S8ce.dll")]
        public static extern Int16 fw_reset(Int32 icdev, UInt16 _Msec);
        /// <summary>
        /// As called below, the first array of each conversion helper receives the result and the
        /// second is the source.
        /// </summary>
        [DllImport("S8ce.dll")]
        public static extern void hex_a(byte[] hex, byte[] a, Int16 len);
        [DllImport("S8ce.dll")]
        public static extern Int32 a_hex(byte[] a, byte[] hex, Int16 len);

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds 0 to 63, so a list index equals its block number, which getCurBlock relies on; the
        /// defaults are block 1, COM1 and 115200 baud.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            int i = 0;
            for (i = 0; i < 64; i++)
               combo_blk.Items.Add(i);
            combo_blk.SelectedIndex = 1;
            combo_port.SelectedIndex = 0;
            combo_baud.SelectedIndex = 1;
        }

        /// <summary>
        /// Write is disabled for block 0 and for each block that leaves 3 when divided by 4 (3, 7,
        /// ..., 63), the last of each group of four sharing a sector number; for example, block 7
        /// disables Write and block 6 enables it.
        /// </summary>
        private void combo_blk_SelectedValueChanged(object sender, EventArgs e)
        {
            int i = combo_blk.SelectedIndex;
            if (i % 4 == 3 || i == 0)
            {
                btn_write.Enabled = false;
            }
            else
                btn_write.Enabled = true;
        }

        /// <summary>
        /// Returns the list index, not the name: COM1 gives 0 and COM4 gives 3, and this index is
        /// what fw_init receives as the port.
        /// </summary>
        int getCurPort()
        {
            return combo_port.SelectedIndex;
        }

        /// <summary>
        /// Parses the selected text, so the result is 9600 or 115200; with no selection
        /// SelectedItem is null and ToString throws, which the preselection in Form1_Load avoids.
        /// </summary>
        int getCurBaud()
        {
            return int.Parse(combo_baud.SelectedItem.ToString());
        }

        int getCurBlock()
        {
            return combo_blk.SelectedIndex;
        }

        /// <summary>
        /// Log for the current operation; each click handler resets it to empty so tb_msg shows
        /// only that run's steps.
        /// </summary>
        string gl_strMsg;

        /// <summary>
        /// Appends the message plus CRLF, then replaces the whole tb_msg text with the log.
        /// </summary>
        void ShowMsg(string strmsg)
        {
            gl_strMsg += strmsg;
            gl_strMsg += "\r\n";
            this.tb_msg.Text = gl_strMsg;
        }

        private void btn_read_Click(object sender, EventArgs e)
        {
            int icdev;
            short nPort;
            int nBaud;
            int st;
            byte nKeyType = 0;
            byte bMode = 1;
            byte nBlock, nSecNr;
            // Six bytes of 255 are loaded as key type 0 for whichever sector is chosen; the same
            // key is used for every block.
            byte[] nKey = { 255, 255, 255, 255, 255, 255 };
            // Receives the card serial from fw_card; only the first element is displayed.
            ulong[] pSnr = new ulong[2];
            byte[] nReadData = new byte[128];
            byte[] nReadDataTemp = new byte[128];


            nPort = (short)getCurPort();
            nBaud = getCurBaud();
            nBlock = (byte)getCurBlock();
            // Four consecutive blocks share a sector number: block 9 gives 9 / 4 = 2 and block 63
            // gives 15.
            nSecNr = (byte)(nBlock / 4);


            gl_strMsg = "";
            /******锟斤拷锟斤拷READER******/
            icdev = fw_init(nPort, nBaud);
            // fw_init signals failure with -1 rather than a nonzero status; no handle exists yet,
            // so nothing is closed on this path.
            if (-1 == icdev)
            {
                ShowMsg("Link reader failed");
                return;
            }
            ShowMsg("link reader ok");

            /***********装锟斤拷    fw_load_key***********/
            st = fw_load_key(icdev, nKeyType, nSecNr, nKey);
            // From here on, every failure calls fw_exit before returning so the handle from
            // fw_init is released.
            if (st != 0)
            {
                ShowMsg("fw_load_keyfailed");
                fw_exit(icdev);
                return;
            }
            ShowMsg("fw_load_key ok");

            /***********锟斤拷锟斤拷    fw_card***********/
            st = fw_card(icdev, bMode, pSnr);
            if (st != 0)
            {
                ShowMsg("fw_card failed");
                fw_exit(icdev);
                return;
            }
            // Authentication below names the same key type and sector number passed to
            // fw_load_key, so the two must stay in step.
            ShowMsg("fw_card ok, sn: " + pSnr[0].ToString());

            /***********锟斤拷证锟斤拷    fw_authentication***********/
            st = fw_authentication(icdev, nKeyType, nSecNr);
            if (st != 0)
            {
                ShowMsg("fw_authentication failed");
                fw_exit(icdev);
                return;
            }
            ShowMsg("fw_authentication ok");
            /***********锟斤拷    fw_read***********/
            st = fw_read(icdev, nBlock, nReadData);
            if (st != 0)
            {
                ShowMsg("fw_read failed");
                fw_exit(icdev);
                return;
            }
            ShowMsg("fw_read ok");

            // Fills nReadDataTemp from the raw block in nReadData; its first 32 bytes are then
            // decoded with the system default encoding and shown.
            hex_a(nReadDataTemp, nReadData, 32);

            this.tb_data.Text = Encoding.Default.GetString(nReadDataTemp, 0, 32);

            // Closes the reader after a successful read, matching every earlier exit after
            // fw_init.
            fw_exit(icdev);

            return;
        }

        private void btn_write_Click(object sender, EventArgs e)
        {
            int icdev;
            short nPort;
            int nBaud;
            int st;
            byte nKeyType = 0;
            byte bMode = 1;
            byte nBlock, nSecNr;
            byte[] nKey = { 255, 255, 255, 255, 255, 255 };
            ulong[] pSnr = new ulong[2];
            byte[] nWriteData = new byte[128];
            byte[] nWriteDataTemp = new byte[128];

            nPort = (short)getCurPort();
            nBaud = getCurBaud();
            nBlock = (byte)getCurBlock();
            nSecNr = (byte)(nBlock / 4);


            // Same connection sequence as btn_read_Click, with the same key, key type, mode and
            // sector rule.
            gl_strMsg = "";
            /******锟斤拷锟斤拷READER******/
            icdev = fw_init(nPort, nBaud);
            if (-1 == icdev)
            {
                ShowMsg("Link reader failed");
                return;
            }
            ShowMsg("link reader ok");

            /***********装锟斤拷    fw_load_key***********/
            st = fw_load_key(icdev, nKeyType, nSecNr, nKey);
            if (st != 0)
            {
                ShowMsg("fw_load_keyfailed");
                fw_exit(icdev);
                return;
            }
            ShowMsg("fw_load_key ok");

            /***********锟斤拷锟斤拷    fw_card***********/
            st = fw_card(icdev, bMode, pSnr);
            if (st != 0)
            {
                ShowMsg("fw_card failed");
                fw_exit(icdev);
                return;
            }
            ShowMsg("fw_card ok, sn: " + pSnr[0].ToString());

            /***********锟斤拷证锟斤拷    fw_authentication***********/
            st = fw_authentication(icdev, nKeyType, nSecNr);
            if (st != 0)
            {
                ShowMsg("fw_authentication failed");
                fw_exit(icdev);
                return;
            }
            ShowMsg("fw_authentication ok");

            /***********写      fw_write***********/
            string strTemp = this.tb_data.Text;
            // Checked only after authentication, so the handle is already open and must be closed
            // here; the count is in characters, so 30 or 33 characters are rejected.
            if (strTemp.Length != 32)
            {
                ShowMsg("Invalid data for writting");
                fw_exit(icdev);
                return;
            }
            // Replaces the preallocated 128-byte array with a new array holding the text's bytes
            // in the default encoding.
            nWriteDataTemp = Encoding.Default.GetBytes(strTemp);

            // 32 characters in and a length of 16 pair two text characters with each byte placed
            // in nWriteData.
            a_hex(nWriteData,nWriteDataTemp,16);

            // nWriteData is the 128-byte buffer whose first 16 bytes were produced by a_hex.
            st = fw_write(icdev, nBlock, nWriteData);
            if (st != 0)
            {
                ShowMsg("fw_write failed");
                fw_exit(icdev);
                return;
            }
            ShowMsg("fw_write ok");

            // Closes the handle after a successful write.
            fw_exit(icdev);

            return;

        }
    }
}
