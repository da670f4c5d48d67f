/* Stand-in for the printer maker's DarumaFrameWork.dll, which needs the device: it checks the
   BMP and answers with the codes that Daruma.cs maps, sending nothing. */
#include <stdio.h>

int iEnviarBMP_DUAL_DarumaFramework(const char *arquivo)
{
    unsigned char cabecalho[54];
    FILE *f = fopen(arquivo, "rb");
    if (!f) return -1;
    size_t lidos = fread(cabecalho, 1, sizeof cabecalho, f);
    fclose(f);
    if (lidos < sizeof cabecalho || cabecalho[0] != 'B' || cabecalho[1] != 'M') return -2;
    if ((cabecalho[28] | cabecalho[29] << 8) != 1) return -3;
    return 1;
}
