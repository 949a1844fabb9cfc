using System;
using System.Drawing;
using System.Windows.Forms;
using LormeDor;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        [Fact]
        public void Smoke()
        {
            using (Form form = new Form())
            {
                form.ClientSize = new Size(800, 600);
                DemoList list = new DemoList();
                list.Size = new Size(200, 300);
                form.Controls.Add(list);
                form.Show();
                int seen = -2;
                list.DemoListStateEcho += delegate (object s, DemoListStateEventArgs e) { seen = e.SelectedItem; };
                list.AddItem("one");
                list.AddItem("two");
                Ui.Pump(100);
                Assert.Equal(1, seen);
            }
        }
    }
}
