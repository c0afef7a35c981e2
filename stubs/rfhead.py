#!/usr/bin/env python3
"""Stand-in for the Dual RF Head device, for trying the program where there is no head.

python3 stubs/rfhead.py PATH: opens a pseudo-terminal, links PATH to it, and sends each line read
from standard input as LINE TAB CHECKSUM CR LF (a line that holds a TAB already goes as it is).
Each command the program sends (ended by CR) is printed; NAME=number is answered with a PARM line.
"""
import binascii, os, pty, re, select, signal, sys, tty


def main(path):
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(path):
        os.remove(path)
    os.symlink(os.ttyname(slave), path)
    signal.signal(signal.SIGTERM, lambda *args: sys.exit(0))
    print("Dual RF Head stand-in listening on " + path, flush=True)
    sources, typed, command = [0, master], b"", b""
    try:
        while True:
            for source in select.select(sources, [], [])[0]:
                data = os.read(source, 4096)
                if source == 0:
                    if not data:
                        sources.remove(0)
                    typed += data
                    while b"\n" in typed:
                        line, typed = typed.split(b"\n", 1)
                        line = line.rstrip(b"\r")
                        if b"\t" not in line:
                            line += b"\t%04X" % binascii.crc_hqx(line, 0)
                        os.write(master, line + b"\r\n")
                    continue
                for byte in data.replace(b"\n", b""):
                    if byte != 0x0D:
                        command += bytes([byte])
                        continue
                    text, command = command.decode("utf-8", "replace"), b""
                    print("received: " + text, flush=True)
                    if re.fullmatch(r"\w+=[-+]?\d+(\.\d+)?", text):
                        os.write(master, ("PARM: " + text + "\r\n").encode())
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(path)


if __name__ == "__main__":
    main(sys.argv[1])
