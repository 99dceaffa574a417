using System;
using System.Drawing;
using System.Windows.Forms;

namespace NeuralNetEvolution
{
    /// <summary>
    /// The window that the render thread draws on. S flips the speed limit, G flips the drawing of
    /// the world.
    /// </summary>
    public class MainForm : Form
    {
        Controller controller;

        public MainForm()
        {
            Text = "Neural Net Evolution";
            ClientSize = new Size(Controller.CANVAS_WIDTH, Controller.CANVAS_HEIGHT);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            BackColor = Color.Black;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            controller = new Controller();
            controller.StartGraphics(CreateGraphics());
            controller.StartSimulation();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.S)
            {
                Controller.limitSimulationSpeed = !Controller.limitSimulationSpeed;
            }
            else if (e.KeyCode == Keys.G)
            {
                Controller.drawGraphics = !Controller.drawGraphics;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Both threads see this and stop themselves.
            controller.running = false;
            base.OnFormClosing(e);
        }
    }
}
