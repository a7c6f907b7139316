/*
 * Reads a serial device's info at 19200 or 115200 baud, but only while the read counter is
 * positive and the key check matches. ReadInfo sends the line info, splits the one-line reply on
 * semicolons into the text boxes and list, saves all fields as a file, hands it to writefile, then
 * counts one read down.
 */
using System;
using System.Configuration;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace mimerex
{
    public partial class Form1
    {
        private void Button1_Click_1(System.Object sender, System.EventArgs e)
        {
            GetInfo(19200);
        }

        private void Button3_Click(System.Object sender, System.EventArgs e)
        {
            GetInfo(115200);
        }

        private void GetInfo(int baud)
        {
            // Both conditions must hold, so a counter of zero or below refuses even with a
            // matching key.
            if (trys > 0 && keyget == Conversions.ToString(key_calc))
            {
                ReadInfo(ConfigurationManager.AppSettings["port"], baud);
            }
            else
            {
                Interaction.MsgBox("No vaild License!", MsgBoxStyle.Critical, "Error");
            }
        }

        internal void ReadInfo(string port, int baud)
        {
            string answer;
            // Any failure to open, write or get a line within the 3000 ms timeout lands in the
            // catch and returns, so the form, disk and counter stay unchanged.
            try
            {
                using (var com = My.MyProject.Computer.Ports.OpenSerialPort(port, baud))
                {
                    com.ReadTimeout = 3000;
                    com.WriteLine("info");
                    answer = com.ReadLine();
                }
            }
            catch (Exception)
            {
                Interaction.MsgBox("device not found");
                return;
            }

            // For example "SN4711;Black box;1.2.3;region EU" fills three boxes and gives one list
            // entry.
            string[] fields = Strings.Split(answer, ";");
            TextBox1.Text = fields[0];
            TextBox2.Text = fields[1];
            TextBox3.Text = fields[2];
            ListBox1.Items.Clear();
            ListBox1.Items.AddRange(fields.Skip(3).ToArray());

            string source = fields[0] + ".txt";
            // One field per line, named after the first field; false overwrites an earlier file
            // for the same device.
            My.MyProject.Computer.FileSystem.WriteAllText(source, Strings.Join(fields, Environment.NewLine), false);
            writefile(source);
            trys = checked(trys - 1);
            Label6.Text = "Reads availible: " + Conversions.ToString(trys);
        }
    }
}
