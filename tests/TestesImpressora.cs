/*
 * Tests the driver against a python3 script that is given the port path and a paper file, checking
 * return values, the bytes that reach paper and standard error. The constructor and Dispose
 * bracket every test, so each test gets fresh files and its own script process, and standard error
 * is redirected to a StringWriter to capture the driver's messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Testes
{
    /// <summary>
    /// Each test starts the printer stand-in on its own port and paper. The tests of one class
    /// run one at a time, as they share the port class and standard error.
    /// </summary>
    public class TestesImpressora : IDisposable
    {
        private readonly string porta = Path.Combine(Path.GetTempPath(), "COM_testes");
        private readonly string ausente = Path.Combine(Path.GetTempPath(), "COM_ausente");
        private readonly string papel = Path.Combine(Path.GetTempPath(), "papel_testes");
        private readonly StringWriter erros = new StringWriter();
        private readonly Process impressora;
        private readonly IT_DRNF.IT_DRNF nf = new IT_DRNF.IT_DRNF();

        public TestesImpressora()
        {
            // Deleting first matters: a port path left from an earlier run would end the wait for
            // the new one at once.
            File.Delete(papel);
            File.Delete(porta);
            impressora = Process.Start("python3", new[] { Path.Combine(AppContext.BaseDirectory, "../../../../stubs/impressora.py"), porta, papel });
            while (!File.Exists(porta)) Thread.Sleep(20);
            nf.Porta = porta;
            nf.ChecarStatus = true;
            // SetError is process-wide, so erros collects anything written to standard error
            // during the test.
            Console.SetError(erros);
        }

        public void Dispose()
        {
            // Waiting for exit keeps the next test's script from starting while this one still
            // holds the port.
            impressora.Kill();
            impressora.WaitForExit();
        }

        private byte[] Papel()
        {
            // The pause gives the script time to write; a missing file reads as no bytes.
            Thread.Sleep(300);
            return File.Exists(papel) ? File.ReadAllBytes(papel) : new byte[0];
        }

        [Fact]
        public void StatusImpressora_PortaCOM_VerdadeiroSoComAImpressora()
        {
            Assert.True(nf.StatusImpressora());
            nf.Porta = ausente;
            Assert.False(nf.StatusImpressora());
            nf.ChecarStatus = false;
            // With checking off, the absent port is still expected to report true.
            Assert.True(nf.StatusImpressora());
        }

        [Fact]
        public void StatusImpressora_ImpressoraMuda_PortaCOMFalsoOutraPortaUsaABase()
        {
            string outra = Path.Combine(Path.GetTempPath(), "lpt_testes");
            File.Delete(outra);
            // The link shares the port's target but not its name; SIGSTOP freezes the script
            // without closing the port.
            File.CreateSymbolicLink(outra, new FileInfo(porta).LinkTarget);
            Process.Start("kill", "-STOP " + impressora.Id).WaitForExit();

            // Only the port path is expected to notice the frozen script; the other name gets the
            // base open-only check.
            Assert.False(nf.StatusImpressora());
            nf.Porta = outra;
            Assert.True(nf.StatusImpressora());
            nf.Porta = outra + "_ausente";
            Assert.False(nf.StatusImpressora());
        }

        [Fact]
        public void Lista_CadaLinhaSeguidaDeNovaLinha()
        {
            Assert.True(nf.Lista(new List<string> { "a", "b" }));
            Assert.Equal("a\nb\n", Encoding.ASCII.GetString(Papel()));
        }

        [Fact]
        public void ImprimeSinalSonoro_UmBELPorBeep()
        {
            Assert.True(nf.ImprimeSinalSonoro(0));
            Assert.True(nf.ImprimeSinalSonoro(3));
            // Zero beeps adds nothing, so the paper holds only the second call's three BEL bytes.
            Assert.Equal(new byte[] { 7, 7, 7 }, Papel());
        }

        [Fact]
        public void ImprimirLogo_ComandoEUmaLinha()
        {
            Assert.True(nf.ImprimirLogo());
            Assert.Equal(new byte[] { 22, (byte)'8', 22, (byte)'9', (byte)'\n' }, Papel());
        }

        [Fact]
        public void ImprimirLogo_SemImpressora_FalsoSemEnviar()
        {
            nf.Porta = ausente;
            Assert.False(nf.ImprimirLogo());
            Assert.Empty(Papel());
            Assert.NotEqual("", erros.ToString());
        }

        [Fact]
        public void CarregarLogo_BMPDeUmBit_Verdadeiro()
        {
            string bmp = Path.Combine(Path.GetTempPath(), "logo_testes.bmp");
            // 62 bytes are the BMP file and info headers plus a two-entry palette; offset 28 is
            // bits per pixel, and width and height stay zero.
            byte[] cabecalho = new byte[62];
            cabecalho[0] = (byte)'B';
            cabecalho[1] = (byte)'M';
            cabecalho[28] = 1;
            File.WriteAllBytes(bmp, cabecalho);
            Assert.True(nf.CarregarLogo(bmp));
        }

        [Fact]
        public void CarregarLogo_ArquivoInexistente_FalsoComAsMensagens()
        {
            Assert.False(nf.CarregarLogo(ausente + ".bmp"));
            // The exact match needs WriteLine's newline to be a bare line feed, as on Unix.
            Assert.Equal("Função: Carregar Logo\nErro, arquivo BMP inexistente\n", erros.ToString());
        }
    }
}
