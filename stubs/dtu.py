#!/usr/bin/env python3
"""Stand-in for the cellular DTU (a device, not rebuilt here).

Opens a pseudo-terminal, links the path given on the command line to it (type that path
into the program's port-name box), prints each command it receives and answers it:
a command ends at CR, LF or '#', or after ~0.3 s without a byte;
'+'-only (e.g. '++++++') -> OK; AT*NAME=value -> keeps value under NAME, OK;
AT*NAME? -> +NAME: <kept value>, OK; AT*NAME -> OK; anything else -> ERROR.
Usage: python3 stubs/dtu.py /tmp/dtu
"""
import os
import pty
import re
import select
import signal
import sys
import tty

COMMAND = re.compile(r"AT\*([^=?]+)(?:=(.*)|(\?))?", re.S)


def answer(cmd, values):
    if set(cmd) == {"+"}:
        return "OK\r\n"
    match = COMMAND.fullmatch(cmd)
    if not match:
        return "ERROR\r\n"
    name, value, query = match.groups()
    if value is not None:
        values[name] = value
        return "OK\r\n"
    if query:
        return "+%s: %s\r\nOK\r\n" % (name, values.get(name, ""))
    return "OK\r\n"


def main():
    link = sys.argv[1]
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    print("DTU stand-in on %s (%s)" % (link, os.ttyname(slave)), flush=True)
    values, pending = {}, b""
    try:
        while True:
            ready, _, _ = select.select([master], [], [], 0.3)
            data = os.read(master, 4096) if ready else None
            commands = []
            if data is None:
                commands, pending = [pending], b""
            else:
                for byte in data:
                    if byte in b"\r\n#":
                        commands.append(pending)
                        pending = b""
                    else:
                        pending += bytes([byte])
            for raw in commands:
                cmd = raw.decode("utf-8", "replace")
                if not cmd:
                    continue
                reply = answer(cmd, values)
                print("<- %s\n-> %s" % (cmd, reply.strip()), flush=True)
                os.write(master, reply.encode())
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(link)


if __name__ == "__main__":
    main()
