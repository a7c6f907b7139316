#!/usr/bin/env python3
"""Stand-in for the device on the serial port, which cannot be had here: a pseudo-terminal linked at PATH.
Each "info" line is answered with the device's fields joined by ";", but only while the port's speed,
as the program set it in the pseudo-terminal's termios, is the device's own; at any other speed, no answer.
It prints every line it receives.
Usage: device.py PATH SPEED SERIAL DESCRIPTION FIRMWARE [INFO ...]"""
import os
import signal
import sys
import termios
import tty

path, speed, fields = sys.argv[1], int(sys.argv[2]), sys.argv[3:]
master, slave = os.openpty()  # the device keeps the slave open, so the link outlives the program's closing it
tty.setraw(slave)
if os.path.lexists(path):
    os.unlink(path)
os.symlink(os.ttyname(slave), path)
signal.signal(signal.SIGTERM, lambda *args: sys.exit(0))
print("%s -> %s at %d baud" % (path, os.ttyname(slave), speed), flush=True)
try:
    pending = b""
    while True:
        pending += os.read(master, 1024)
        while b"\n" in pending:
            line, pending = pending.split(b"\n", 1)
            line = line.strip().decode("ascii", "replace")
            print(line, flush=True)
            if line == "info" and termios.tcgetattr(slave)[5] == getattr(termios, "B%d" % speed):
                os.write(master, (";".join(fields) + "\n").encode())
finally:
    os.unlink(path)
