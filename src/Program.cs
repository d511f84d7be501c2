using System;
using System.Windows.Forms;

namespace FunctionCalculator
{
    static class Program
    {
        /// <summary>
        /// Points d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Blocks until this form closes; then Main returns and the program exits.
            Application.Run(new FunctionCalculatorForm());
        }
    }
}
