/*
 * Gives printer drivers a shared base: derived classes supply the four jobs and build them from
 * the protected helpers, which reach the serial port through one static wrapper. Each send opens
 * the port, buffers the text, writes it and closes the port, so no connection stays open between
 * calls. The wrapper keeps the port and the pending text in static fields that every instance
 * shares, so calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace IT_ABS
{
    public abstract class DLL_NF
    {
        public string Porta { get; set; }
        public bool ChecarStatus { get; set; }

        /// <summary>
        /// The base check: true when the port opens, false on any exception.
        /// </summary>
        public virtual bool StatusImpressora()
        {
            try
            {
                // Nothing is sent or read here, so any port that opens counts as ready.
                KcmsW32.Porta.Abrir(Porta, "9600,n,8,1");
                KcmsW32.Porta.Fechar();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public abstract bool Lista(List<string> Linhas);
        public abstract bool ImprimirLogo();
        public abstract bool CarregarLogo(string CaminhoArquivoImagem);
        public abstract bool ImprimeSinalSonoro(int numBeep);

        protected bool AnalisaStatus()
        {
            // StatusImpressora is virtual, so a derived override decides the result here; on false
            // the message goes to standard error.
            if (StatusImpressora()) return true;
            ExibeErro("Impressora não está pronta.");
            return false;
        }

        /// <summary>
        /// Sends the text as it is to the printer.
        /// </summary>
        protected void LD(string texto)
        {
            // Abrir clears leftover text, so only this call's text is sent; a failure to open
            // throws to the caller.
            KcmsW32.Porta.Abrir(Porta, "9600,n,8,1");
            KcmsW32.Porta.Escrever(texto);
            KcmsW32.Porta.Executar();
            KcmsW32.Porta.Fechar();
        }

        protected void LinhaAberta(string texto)
        {
            LD(texto);
        }

        protected void Avanca(int n)
        {
            // Each newline is its own open-write-close cycle; n of zero or less sends nothing.
            for (int a = 0; a < n; a++) LD("\n");
        }

        protected void ExibeErro(string mensagem)
        {
            Console.Error.WriteLine(mensagem);
        }
    }

    public class DLL_Logs
    {
    }

    public static class KcmsW32
    {
        public static class Porta
        {
            private static SerialPort sp;
            private static string envio = "";

            /// <summary>
            /// Opens the port with settings "baud,parity,data,stop", parity n, e or o.
            /// </summary>
            public static void Abrir(string nome, string config)
            {
                string[] c = config.Split(',');
                // For "9600,n,8,1" this gives 9600 baud, no parity, 8 data bits and StopBits.One;
                // any parity letter other than e or o means none.
                Parity p = c[1] == "e" ? Parity.Even : c[1] == "o" ? Parity.Odd : Parity.None;
                sp = new SerialPort(nome, int.Parse(c[0]), p, int.Parse(c[2]), (StopBits)int.Parse(c[3]));
                sp.Open();
                envio = "";
            }

            public static void Escrever(string texto)
            {
                envio += texto;
            }

            public static void Executar()
            {
                sp.Write(envio);
                envio = "";
            }

            /// <summary>
            /// Waits about 200 ms for the printer, then returns what it sent, "" when nothing came.
            /// </summary>
            public static string Ler()
            {
                Thread.Sleep(200);
                return sp.ReadExisting();
            }

            public static void Fechar()
            {
                sp.Close();
            }
        }
    }
}
