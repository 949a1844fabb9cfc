using System;
using System.IO.Ports;
/*
 * This is an example of using C# to open (COM) ports and then
 * sending data to auxiliary VFD displays
 * 
 * For generic info, precess to:
 * http://www.asciitable.com/
 * http://www.safatronics.com/Objects/VFD/8x2x5_pcb_char_vfd_display_g9012as_e4_specifications.pdf
 * http://www.loglogic.com/support/vfdcmds.asp
 */ 
namespace LormeDor 
{
    public class CustomerDisplay
    {
        // --[[ Members ]]--
        //
        private SerialPort Port;
       

        private byte[] cmdReset = new byte[] { 0x1f, 0x0d };
        private byte[] cmdTopLine = new byte[] { 0x10, 0x00, 0x0d };
        private byte[] cmdBottomLine = new byte[] { 0x10, 0x14, 0x0d };
        // Notice - ports do not maintain their state, therefore:
        // 1. If using a crossover cable where Tx-Rx must be
        // connected in both directions, open port if the
        // connection is made, else open fails
        // 2. Planning a comms protocol either requires polling,
        // the assumption that the port is open
        //   
        //
        
        // --[[ Constructor/Destructor ]]--

        public CustomerDisplay()
        {
           
        }
        ~CustomerDisplay()
        {
            if (Port != null) Close();
        }
        //
        // Open COM port, for example 5 == "COM5:", returns true on success
        //
        public Boolean Open(int port)
        {
              try
            {
                if (Port != null)  Close();
                Port = new SerialPort( "COM" + port.ToString() ,
                                        9600, //baud
                                        Parity.None, //
                                        8, //Data bits
                                        StopBits.One ); //Stop bits
                Port.Open();
            }
            catch (Exception e)
            {
                System.Console.WriteLine("COM" + port.ToString() +
                    " could not be opened. Error: " + e.Message);
                return (false);
            }
             return (true);
        }
        public void Close()
        {
            if (Port == null) return;
            Port.Close();
            Port.Dispose();
            Port = null;
        }
        public void Reset()
        {
            if (Port == null) return;
            if (!Port.IsOpen) return;
            Port.Write(cmdReset, 0, 2);
        }
        public void Clear()
        {
            if (Port == null) return;
            if (!Port.IsOpen) return;
            SetText(0, "                    "); //20 spaces top line
            SetText(1, "                    "); //20 spaces bottom line
        }
        //
        // Assumes port has been previously opened
        // Params:
        //
        // line - 0 is the top
        // Display is TWO lines @ 20 chars per line
        // text - usually 20 space padded text
        //
        public void SetText(int line, String text)
        {
            if (Port == null) return;
            if (!Port.IsOpen) return;

            if (line == 0) Port.Write(cmdTopLine, 0, 3);
            else Port.Write(cmdBottomLine, 0, 3);
            Port.WriteLine(text);
        }

    } //***End Class***//
}
