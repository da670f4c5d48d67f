/*
 * Drives a receipt printer through the inherited printer-driver base class. It checks printer
 * status over a serial port, merges lines into one print call, and uploads a bitmap logo through a
 * native library whose return codes become messages. It also prints the stored logo by sending raw
 * bytes, and sounds beeps. The logo methods call AnalisaStatus first and skip their work when it
 * returns false. Failures are reported with ExibeErro or caught, and come back as false rather
 * than as exceptions.
 */
using System;
using System.Collections.Generic;


using System.Runtime.InteropServices;

using IT_ABS;

namespace IT_DRNF
{
    public class Daruma
    {
        /// <summary>
        /// Native upload of a bitmap file; ReturnDarumaImagem turns its integer result into a bool
        /// and a message.
        /// </summary>
        [DllImport("DarumaFrameWork.dll")]
        public static extern int iEnviarBMP_DUAL_DarumaFramework(string stArqOrigem);

    }


    public class IT_DRNF : IT_ABS.DLL_NF
    {
        private IT_ABS.DLL_Logs MSG;


        /// <summary>
        /// Only 1 gives true. Any other value logs the function name, then a specific message for
        /// codes 0 through -9. An unlisted code such as -10 logs only the name and returns false.
        /// </summary>
        private bool ReturnDarumaImagem(string Funcao, int valorRetorno)
        {
            bool valor = (valorRetorno == 1);

            if (!valor)
                ExibeErro("Função: " + Funcao);

            switch (valorRetorno)
            {
                case 1:
                    valor = true;
                    break;
                case 0:
                    ExibeErro("Erro de comunicação, Impressora Desligada");
                    break;
                case -1:
                    ExibeErro("Erro, arquivo BMP inexistente");
                    break;
                case -2:
                    ExibeErro("Erro na estrutura do arquivo");
                    break;
                case -3:
                    ExibeErro("Arquivo BMP não está em preto e branco");
                    break;
                case -4:
                    ExibeErro("arquivo não pode ser compactado");
                    break;
                case -5:
                    ExibeErro("Altura inválida, verifique se esta na medida exigida");
                    break;
                case -6:
                    ExibeErro("Largura inválida, verifique se esta na medida exigida");
                    break;
                case -7:
                    ExibeErro("Arquivo foi gerado em um formato não compatível");
                    break;
                case -8:
                    ExibeErro("Arquivo de origem inválido");
                    break;
                case -9:
                    ExibeErro("Problema no arquivo de destino");
                    break;
                default:
                    valor = false;
                    break;
            }

            return valor;
        }

        public IT_DRNF()
            : base()
        {
        }

        public override bool StatusImpressora()
        {
            
			try
            {
                // With status checking off, the printer is reported ready without opening any
                // port.
                if (ChecarStatus == false) return true;

                // The port name is upper-cased before the test, so a value like "com3" also takes
                // the direct serial path. Names without "COM" fall back to the base check.
                if (Porta.ToUpper().IndexOf("COM") != -1)
			    {
				    IT_ABS.KcmsW32.Porta.Abrir(Porta, "9600,n,8,1");
				    IT_ABS.KcmsW32.Porta.Escrever("\u0005"); //Status
				    IT_ABS.KcmsW32.Porta.Executar();

				    string sts = "";
				    int cnt = 0;
				
				    // Polls until text arrives, giving up after five reads. An empty reply then
				    // fails the comparison below.
				    while(sts == "")
				    {
					    sts = IT_ABS.KcmsW32.Porta.Ler();
					    cnt += 1;
					    if(cnt == 5){break;}
				    }
				    IT_ABS.KcmsW32.Porta.Fechar();
				
				    // The printer counts as ready only when the reply is exactly the single
				    // character 0x12.
				    return (sts == "\u0012");
			    }
			    else
			    {
				    return base.StatusImpressora();
			    }
			
		    }
		    catch
		    {
			    return false;
		    }
        }

        public override bool Lista(List<string> Linhas)
        {
            try
            {
                string txt = "";
                // Each line gets a trailing newline and the whole text goes to LinhaAberta in one
                // call. An empty list sends an empty string and still returns true.
                for (int a = 0; a < Linhas.Count; a++)
                {
                    txt += Linhas[a] + "\n";
                }

                LinhaAberta(txt);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public override bool ImprimirLogo()
        {
            try
            {
                bool r = AnalisaStatus();

                if (r)
                {
                    byte[] EspacoFinalDeCupom = { 22, (byte)'8', 22, (byte)'9' };

                    // This check runs after the status call, so an empty or null port returns
                    // false even when the status check passed.
                    if (Porta == "" || Porta == null) return false;
                    // Opened with no parity, as the status check opens it.
                    System.IO.Ports.SerialPort sp = new System.IO.Ports.SerialPort(Porta, 9600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
                    // The port is opened and closed on each call. An exception from opening or
                    // writing lands in the catch and is reported as a logo error.
                    sp.Open();
                    sp.Write(EspacoFinalDeCupom, 0, EspacoFinalDeCupom.Length);
                    sp.Close();

                    Avanca(1);
                }
                return r;
            }
            catch
            {
                ExibeErro("Erro ao Imprimir o Logo.");
                return false;
            }
        }

        public override bool CarregarLogo(string CaminhoArquivoImagem)
        {
            try
            {
                bool r = AnalisaStatus();

                if (r)
                {
                    // Runs only after the status check passes; the native result then replaces r.
                    r = ReturnDarumaImagem("Carregar Logo", Daruma.iEnviarBMP_DUAL_DarumaFramework(CaminhoArquivoImagem));
                }
                return r;
            }
            catch
            {
                ExibeErro("Erro ao Carregar o Logo.");
                return false;
            }
        }

        public override bool ImprimeSinalSonoro(int numBeep)
        {
            try
            {
                // Sends one BEL character (code 7) per beep through LD. A count of zero or less
                // sends nothing and still returns true.
                for(int a=0;a<numBeep;a++) {
                    LD(Convert.ToChar(7).ToString());
                }
                return true;
            }
            catch
            {
                ExibeErro("Erro ao Imprimir Sinal Sonoro");
                return false;
            }
        }

    }
}
