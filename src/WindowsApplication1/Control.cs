/*
 * Drives a serial-connected device from a form with four arrow pictures. On load it asks for a COM
 * port number, opens that port, starts Timer1 and opens a console window. Hovering over an arrow
 * stores a command byte in val and turns the arrow green; leaving it resets val to 0. On each
 * tick, Timer1_Tick copies any received bytes to the console and, while val is nonzero, sends a
 * three-byte frame built in trame. The hover handlers and the timer share val, and Windows Forms
 * timers raise Tick on the UI thread, so no locking is used.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing;

namespace WindowsApplication1
{
    [DesignerGenerated()]
    public class Control : Form
    {
        private IContainer components;
        [AccessedThroughProperty("com")]
        private SerialPort _com;
        internal virtual SerialPort com
        {
            [DebuggerNonUserCode()]
            get { return _com; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set { _com = value; }
        }

        [AccessedThroughProperty("Timer1")]
        private Timer _Timer1;
        internal virtual Timer Timer1
        {
            [DebuggerNonUserCode()]
            get { return _Timer1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                // The old timer is unhooked before the new one is hooked, so replacing Timer1
                // never leaves Timer1_Tick attached twice or still attached to a discarded timer.
                EventHandler eventHandler = Timer1_Tick;
                if (_Timer1 != null)
                {
                    _Timer1.Tick -= eventHandler;
                }
                _Timer1 = value;
                if (_Timer1 != null)
                {
                    _Timer1.Tick += eventHandler;
                }
            }
        }

        [AccessedThroughProperty("avance")]
        private PictureBox _avance;
        internal virtual PictureBox avance
        {
            [DebuggerNonUserCode()]
            get { return _avance; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                // This follows the same pattern as Timer1: both handlers leave the previous
                // PictureBox before they join the new one. The setters for arriere, droite and
                // gauche repeat this pattern.
                EventHandler eventHandler = avance_MouseLeave;
                EventHandler eventHandler1 = avance_MouseHover;
                if (_avance != null)
                {
                    _avance.MouseLeave -= eventHandler;
                    _avance.MouseHover -= eventHandler1;
                }
                _avance = value;
                if (_avance != null)
                {
                    _avance.MouseLeave += eventHandler;
                    _avance.MouseHover += eventHandler1;
                }
            }
        }

        [AccessedThroughProperty("arriere")]
        private PictureBox _arriere;
        internal virtual PictureBox arriere
        {
            [DebuggerNonUserCode()]
            get { return _arriere; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = arriere_MouseLeave;
                EventHandler eventHandler1 = arriere_MouseHover;
                if (_arriere != null)
                {
                    _arriere.MouseLeave -= eventHandler;
                    _arriere.MouseHover -= eventHandler1;
                }
                _arriere = value;
                if (_arriere != null)
                {
                    _arriere.MouseLeave += eventHandler;
                    _arriere.MouseHover += eventHandler1;
                }
            }
        }

        [AccessedThroughProperty("droite")]
        private PictureBox _droite;
        internal virtual PictureBox droite
        {
            [DebuggerNonUserCode()]
            get { return _droite; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = droite_MouseLeave;
                EventHandler eventHandler1 = droite_MouseHover;
                if (_droite != null)
                {
                    _droite.MouseLeave -= eventHandler;
                    _droite.MouseHover -= eventHandler1;
                }
                _droite = value;
                if (_droite != null)
                {
                    _droite.MouseLeave += eventHandler;
                    _droite.MouseHover += eventHandler1;
                }
            }
        }

        [AccessedThroughProperty("gauche")]
        private PictureBox _gauche;
        internal virtual PictureBox gauche
        {
            [DebuggerNonUserCode()]
            get { return _gauche; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = gauche_MouseLeave;
                EventHandler eventHandler1 = gauche_MouseHover;
                if (_gauche != null)
                {
                    _gauche.MouseLeave -= eventHandler;
                    _gauche.MouseHover -= eventHandler1;
                }
                _gauche = value;
                if (_gauche != null)
                {
                    _gauche.MouseLeave += eventHandler;
                    _gauche.MouseHover += eventHandler1;
                }
            }
        }

        public Control()
        {
            // Control_Load runs when the form is first shown, after InitializeComponent has
            // created com and Timer1.
            Load += new EventHandler(Control_Load);
            // trame holds five bytes, but only the first three are ever written and sent.
            trame = new byte[5];
            InitializeComponent();
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // com and Timer1 were created with components as their container, so disposing it
                // also disposes the port and the timer.
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Control));
            com = new System.IO.Ports.SerialPort(components);
            Timer1 = new System.Windows.Forms.Timer(components);
            avance = new PictureBox();
            arriere = new PictureBox();
            droite = new PictureBox();
            gauche = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)avance).BeginInit();
            ((System.ComponentModel.ISupportInitialize)arriere).BeginInit();
            ((System.ComponentModel.ISupportInitialize)droite).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gauche).BeginInit();
            SuspendLayout();
            // 
            // avance
            // 
            avance.BackColor = Color.Transparent;
            avance.Image = (Image)resources.GetObject("avance.Image");
            avance.Location = new Point(165, 61);
            avance.Name = "avance";
            avance.Size = new Size(33, 79);
            avance.SizeMode = PictureBoxSizeMode.StretchImage;
            avance.TabIndex = 4;
            avance.TabStop = false;
            // 
            // arriere
            // 
            arriere.BackColor = Color.Transparent;
            arriere.Image = (Image)resources.GetObject("arriere.Image");
            arriere.Location = new Point(165, 178);
            arriere.Name = "arriere";
            arriere.Size = new Size(33, 79);
            arriere.SizeMode = PictureBoxSizeMode.StretchImage;
            arriere.TabIndex = 5;
            arriere.TabStop = false;
            // 
            // droite
            // 
            droite.BackColor = Color.Transparent;
            droite.Image = (Image)resources.GetObject("droite.Image");
            droite.Location = new Point(209, 142);
            droite.Name = "droite";
            droite.Size = new Size(79, 33);
            droite.SizeMode = PictureBoxSizeMode.StretchImage;
            droite.TabIndex = 6;
            droite.TabStop = false;
            // 
            // gauche
            // 
            gauche.BackColor = Color.Transparent;
            gauche.Image = (Image)resources.GetObject("gauche.Image");
            gauche.Location = new Point(78, 142);
            gauche.Name = "gauche";
            gauche.Size = new Size(79, 33);
            gauche.SizeMode = PictureBoxSizeMode.StretchImage;
            gauche.TabIndex = 7;
            gauche.TabStop = false;
            // 
            // Control
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(365, 335);
            Controls.Add(gauche);
            Controls.Add(droite);
            Controls.Add(arriere);
            Controls.Add(avance);
            Name = "Control";
            Text = "Contrôle robot";
            ((System.ComponentModel.ISupportInitialize)avance).EndInit();
            ((System.ComponentModel.ISupportInitialize)arriere).EndInit();
            ((System.ComponentModel.ISupportInitialize)droite).EndInit();
            ((System.ComponentModel.ISupportInitialize)gauche).EndInit();
            ResumeLayout(false);
        }

        private void avance_Click(object sender, EventArgs e)
        {
        }

        private void arriere_Click(object sender, EventArgs e)
        {
        }

        private void droite_Click(object sender, EventArgs e)
        {
        }

        private void gauche_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// car holds the last byte read in Timer1_Tick.
        /// </summary>
        private byte car;
        /// <summary>
        /// val is the command byte to send. 0 means nothing is sent; the hover handlers set 48 to
        /// 51 and the leave handlers set it back to 0.
        /// </summary>
        private byte val;
        private byte[] trame;
        private void Control_Load(object sender, EventArgs e)
        {
            // InputBox returns an empty string when cancelled, and that case closes the form.
            string num = Interaction.InputBox("Entrer le numéro de port COM");
            if (string.IsNullOrEmpty(num))
            {
                this.Close();
                return;
            }
            // For example, typing 3 gives the port name COM3.
            this.com.PortName = "COM" + num;
            // A failure here is reported the same way as a failure to open, and the form then
            // closes without starting the timer.
            try
            {
                this.com.Close();
            }
            catch (Exception)
            {
                Interaction.MsgBox("Pas de module détecté");
                this.Close();
                return;
            }
            try
            {
                this.com.Open();
            }
            catch (Exception)
            {
                Interaction.MsgBox("Pas de module détecté");
                this.Close();
                return;
            }
            // The timer starts only after Open succeeds, so Timer1_Tick never runs against a port
            // that failed to open.
            this.Timer1.Enabled = true;
            // The form has no console of its own; this call gives Console.Write in Timer1_Tick a
            // visible window.
            NativeMethods.AllocConsole();
        }

        private void Timer1_Tick(object sender, EventArgs e)
        {
            if (this.com.BytesToRead > 0)
            {
                // The count is read once. With 4 bytes waiting, i runs from 0 to 3, and bytes that
                // arrive during the loop are left for the next tick.
                int loopTo = this.com.BytesToRead - 1;
                for (int i = 0; i <= loopTo; i++)
                {
                    this.car = (byte)this.com.ReadByte();
                    Console.Write(Strings.Chr(this.car));
                }
            }
            // A command is sent only while the pointer rests on an arrow. It is sent again on
            // every tick until the pointer leaves.
            if (this.val != 0)
            {
                // With val at 48, the frame sent is 58, 48, 13 and the console shows "send  0".
                this.trame[0] = (byte)':';
                this.trame[1] = this.val;
                this.trame[2] = 13;
                // Only three bytes are written; trame[3] and trame[4] stay unused.
                this.com.Write(this.trame, 0, 3);
                Console.Write("send  " + Strings.Chr(this.val) + "\n");
            }
        }

        private void avance_MouseHover(object sender, EventArgs e)
        {
            // MouseHover fires only after the pointer pauses over the picture, so passing over it
            // quickly sends nothing.
            this.val = 48;
            this.avance.BackColor = Color.Green;
        }

        private void avance_MouseLeave(object sender, EventArgs e)
        {
            // Setting val to 0 stops Timer1_Tick from sending. If the pointer moves straight to
            // another arrow, that arrow's hover handler sets the new value afterward.
            this.val = 0;
            this.avance.BackColor = Color.Transparent;
        }

        private void droite_MouseHover(object sender, EventArgs e)
        {
            this.val = 51;
            this.droite.BackColor = Color.Green;
        }

        private void droite_MouseLeave(object sender, EventArgs e)
        {
            this.val = 0;
            this.droite.BackColor = Color.Transparent;
        }

        private void gauche_MouseHover(object sender, EventArgs e)
        {
            this.val = 50;
            this.gauche.BackColor = Color.Green;
        }

        private void gauche_MouseLeave(object sender, EventArgs e)
        {
            this.val = 0;
            this.gauche.BackColor = Color.Transparent;
        }

        private void arriere_MouseHover(object sender, EventArgs e)
        {
            this.val = 49;
            this.arriere.BackColor = Color.Green;
        }

        private void arriere_MouseLeave(object sender, EventArgs e)
        {
            this.val = 0;
            this.arriere.BackColor = Color.Transparent;
        }
    }
}
