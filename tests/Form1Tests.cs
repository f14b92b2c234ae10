/*
 * Tests drive Form1 through its named controls: they pick a block in combo_blk, set tb_data, click
 * buttons and check the log text left in tb_msg. Each test gets a new form and its own temporary
 * directory. The constructor clears S8CE_PORT and S8CE_BAUD and points S8CE_CARD into that
 * directory. Dispose closes the form and deletes the directory.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SmartDeviceProject1;
using Xunit;

// One class, so the tests run one at a time: the reader stand-in reads the S8CE_* variables of
// the process.
public class Form1Tests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly Form1 form = new Form1();

    public Form1Tests()
    {
        Directory.CreateDirectory(dir);
        // Resetting all three variables keeps one test's changes, such as S8CE_CARD in the failure
        // test, from reaching the next.
        Environment.SetEnvironmentVariable("S8CE_PORT", null);
        Environment.SetEnvironmentVariable("S8CE_BAUD", null);
        Environment.SetEnvironmentVariable("S8CE_CARD", Path.Combine(dir, "card.bin"));
        form.Show();
    }

    public void Dispose()
    {
        form.Dispose();
        Directory.Delete(dir, true);
    }

    Control C(string name) { return form.Controls[name]; }

    string Click(string button)
    {
        ((Button)C(button)).PerformClick();
        // Returns the whole log, so most checks use EndsWith to look only at the last line.
        return C("tb_msg").Text;
    }

    void Block(int block) { ((ComboBox)C("combo_blk")).SelectedIndex = block; }

    [Fact]
    public void StartsOnCom1At115200OnBlock1AndLocksBlock0AndTrailers()
    {
        var blk = (ComboBox)C("combo_blk");
        Assert.Equal(64, blk.Items.Count);
        Assert.Equal(1, blk.SelectedIndex);
        Assert.Equal("COM1", C("combo_port").Text);
        Assert.Equal("115200", C("combo_baud").Text);
        Assert.True(C("btn_write").Enabled);
        // Block 0 and blocks 3 and 63, each the last of a group of four, disable writing; block 62
        // does not.
        foreach (var locked in new[] { 0, 3, 63 })
        {
            Block(locked);
            Assert.False(C("btn_write").Enabled);
        }
        Block(62);
        Assert.True(C("btn_write").Enabled);
    }

    [Fact]
    public void WrittenBlockIsReadBack()
    {
        Block(9);
        C("tb_data").Text = "00112233445566778899AABBCCDDEEFF";
        Assert.EndsWith("fw_write ok\r\n", Click("btn_write"));
        C("tb_data").Text = "";
        Assert.EndsWith("fw_read ok\r\n", Click("btn_read"));
        Assert.Equal("00112233445566778899AABBCCDDEEFF", C("tb_data").Text);
    }

    [Fact]
    public void WriteOfTextNot32CharactersLongLeavesBlockUnchanged()
    {
        C("tb_data").Text = "00112233";
        Assert.EndsWith("Invalid data for writting\r\n", Click("btn_write"));
        Click("btn_read");
        // A rejected write leaves the block reading back as 32 zero characters.
        Assert.Equal(new string('0', 32), C("tb_data").Text);
    }

    [Fact]
    public void ReaderCardAndKeyFailuresAreLogged()
    {
        ((ComboBox)C("combo_port")).SelectedIndex = 1;
        // Equal rather than EndsWith shows that nothing else is logged when the link fails.
        Assert.Equal("Link reader failed\r\n", Click("btn_read"));
        ((ComboBox)C("combo_port")).SelectedIndex = 0;

        Environment.SetEnvironmentVariable("S8CE_CARD", null);
        Assert.EndsWith("fw_card failed\r\n", Click("btn_read"));

        var card = Path.Combine(dir, "other-key.bin");
        // A card file that exists but does not match the key gets past the card step and fails at
        // authentication.
        File.WriteAllBytes(card, new byte[1024]);
        Environment.SetEnvironmentVariable("S8CE_CARD", card);
        Assert.EndsWith("fw_authentication failed\r\n", Click("btn_write"));
    }
}
