/*
 * Runs each driver job once from the command line: the first argument is the port, the second a
 * logo image path and the third a beep count, and each result prints as True or False.
 */
using System;
using System.Collections.Generic;

namespace Exemplo
{
    /// <summary>
    /// Plays the point-of-sale host's part: loads the driver and calls each job once.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            IT_DRNF.IT_DRNF nf = new IT_DRNF.IT_DRNF();
            nf.Porta = args[0];
            nf.ChecarStatus = true;

            Console.WriteLine("StatusImpressora: " + nf.StatusImpressora());
            Console.WriteLine("CarregarLogo: " + nf.CarregarLogo(args[1]));
            Console.WriteLine("ImprimirLogo: " + nf.ImprimirLogo());

            List<string> linhas = new List<string>();
            // Reads until end of input, so Lista runs only after input is closed; empty input
            // gives an empty list.
            for (string l = Console.ReadLine(); l != null; l = Console.ReadLine()) linhas.Add(l);
            Console.WriteLine("Lista: " + nf.Lista(linhas));

            Console.WriteLine("ImprimeSinalSonoro: " + nf.ImprimeSinalSonoro(int.Parse(args[2])));
        }
    }
}
