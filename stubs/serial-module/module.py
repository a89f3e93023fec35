#!/usr/bin/env python3
"""Stand-in for the robot's serial module (a device that can't be had here).

socat runs it on the far end of the pseudo-terminal that the program opens as its COM port: standard
input is what the program sends, standard output goes back to the program. It reads the frames
':' command CR, logs each on standard error and acknowledges it with a line naming the move.
"""
import sys

MOVES = {ord("0"): "avance", ord("1"): "arriere", ord("2"): "gauche", ord("3"): "droite"}


def main():
    port_in, port_out = sys.stdin.buffer, sys.stdout.buffer
    frame = b""
    while True:
        byte = port_in.read(1)
        if not byte:
            return
        if byte == b":":
            frame = byte
            continue
        frame += byte
        if byte == b"\r" and len(frame) == 3:
            command = frame[1]
            sys.stderr.write("module received :%d 13\n" % command)
            sys.stderr.flush()
            port_out.write(b"OK %s\r\n" % MOVES.get(command, "?").encode())
            port_out.flush()


if __name__ == "__main__":
    main()
