# Stand-in for the Daruma receipt printer on a serial port: a pseudo-terminal linked at the
# path given first, which answers each ENQ (0x05) with 0x12 (ready) and appends every other
# byte it receives to the file given second, the paper.
import os, sys, tty

mestre, escravo = os.openpty()
tty.setraw(escravo)
if os.path.lexists(sys.argv[1]):
    os.remove(sys.argv[1])
os.symlink(os.ttyname(escravo), sys.argv[1])
while True:
    dados = os.read(mestre, 1024)
    os.write(mestre, b"\x12" * dados.count(5))
    with open(sys.argv[2], "ab") as papel:
        papel.write(dados.replace(b"\x05", b""))
