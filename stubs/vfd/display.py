#!/usr/bin/env python3
"""Stand-in for the two-line, 20-character VFD customer display: reads the
display's end of the serial line (argument: a tty path) and prints both lines
each time they change. Commands: 1f 0d reset; 10 00 0d top line; 10 14 0d
bottom line; the text that follows ends with a newline."""
import os, signal, sys

CMDS = {b"\x1f\x0d": None, b"\x10\x00\x0d": 0, b"\x10\x14\x0d": 1}
lines, shown, line, buf = [" " * 20] * 2, None, 0, b""
signal.signal(signal.SIGINT, signal.SIG_DFL)
fd = os.open(sys.argv[1], os.O_RDONLY | os.O_NOCTTY)
print("customer display on", sys.argv[2] if len(sys.argv) > 2 else sys.argv[1], flush=True)
while True:
    try:
        data = os.read(fd, 256)
    except OSError:
        break
    if not data:
        break
    buf += data
    while buf:
        cmd = next((c for c in CMDS if buf.startswith(c)), None)
        if cmd is not None:
            buf = buf[len(cmd):]
            if CMDS[cmd] is None:
                lines = [" " * 20] * 2
            else:
                line = CMDS[cmd]
        elif any(c.startswith(buf) for c in CMDS) or b"\n" not in buf:
            break
        else:
            text, buf = buf.split(b"\n", 1)
            lines[line] = text.decode("latin-1")[:20].ljust(20)
        if lines != shown:
            shown = list(lines)
            print("+" + "-" * 20 + "+\n|" + lines[0] + "|\n|" + lines[1] + "|\n+" + "-" * 20 + "+", flush=True)
