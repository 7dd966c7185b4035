#!/usr/bin/env python3
"""Stand-in for a serial (USB-serial, CH340) data logger, the device COMCommand talks to.

Usage: python3 stubs/serial-logger.py FILE.json

Starts socat to make a pseudo-terminal pair whose one end is linked as /dev/ttyUSB0 (where the
program finds the logger) and answers COMCommand's protocol on the other end from FILE (model,
serial, description, clock, state, settings, readings), writing what a set or a stop changes back
to FILE. Frames both ways: 0x55, command, payload length (2 bytes, big-endian), payload, checksum
(low byte of the sum of the bytes after 0x55). A reply repeats the command; its payload starts
with 0 (done) or 1 (refused). Commands: 1 handshake, 2 read the parameter block, 3 write bytes
into it at an offset, 4 read readings (first index 4 bytes, count 1 byte; 4 bytes each: tenths
of sensor 1 and 2, signed), 5 stop recording. Stopping this program (any signal) stops socat.
"""
import ctypes
import datetime
import json
import os
import signal
import struct
import subprocess
import sys
import time
import tty

DEVICE, END = "/dev/ttyUSB0", "/tmp/lanrovel-logger"
EPOCH = datetime.datetime(2000, 1, 1)
TIME = "%Y-%m-%d %H:%M:%S"
STATES = ["waiting", "recording", "stopped"]
# Parameter block: the layout COMCommand reads and writes.
HEAD = ">HBBIBIII10s32sI7B4hB8s"
SIZE = struct.calcsize(HEAD)
CLOCK, START, SERIAL, SETTINGS = 13, 17, 21, 63
FLAGS = ["start_mode", "storage", "button_stop", "alarm_tone", "key_tone", "interval_shortened", "alarm"]
LIMITS = ["upper_temp", "lower_temp", "upper_humi", "lower_humi"]


def seconds(text):
    return int((datetime.datetime.strptime(text, TIME) - EPOCH).total_seconds()) if text else 0


def tenths(value):
    return int(round(value * 10))


def block(d):
    s = d["settings"]
    return struct.pack(HEAD, d["model"], d["sensors"], d["firmware"], d["capacity"], STATES.index(d["state"]),
                       len(d["readings"]), seconds(d["clock"]), seconds(d["start"]), d["serial"].encode(),
                       d["description"].encode(), s["interval"], *[s[f] for f in FLAGS],
                       *[tenths(s[f]) for f in LIMITS], s["password_allow"], s["password"].encode())


def text(raw):
    return raw.rstrip(b"\0").decode()


def write(d, offset, data):
    """Writes data into the block at offset (the clock, the start time, or from the serial number
    on) and keeps the result; new settings clear the readings and start a new recording (at once,
    or at the start time written after them)."""
    if not (offset + len(data) <= SIZE and (offset >= SERIAL or (offset, len(data)) in ((CLOCK, 4), (START, 4)))):
        return False
    raw = bytearray(block(d))
    raw[offset:offset + len(data)] = data
    v = struct.unpack(HEAD, bytes(raw))
    d["clock"] = (EPOCH + datetime.timedelta(seconds=v[6])).strftime(TIME)
    d["start"] = (EPOCH + datetime.timedelta(seconds=v[7])).strftime(TIME) if v[7] else ""
    d["serial"], d["description"] = text(v[8]), text(v[9])
    if offset + len(data) > SETTINGS:
        d["settings"] = dict(zip(["interval"] + FLAGS, v[10:18]))
        d["settings"].update({f: x / 10 for f, x in zip(LIMITS, v[18:22])})
        d["settings"].update(password_allow=v[22], password=text(v[23]))
        immediate = d["settings"]["start_mode"] == 1
        d["readings"], d["state"] = [], STATES[1] if immediate else STATES[0]
        d["start"] = datetime.datetime.now().strftime(TIME) if immediate else ""
    return True


def answer(path, command, payload):
    """The reply payload to one request, the status byte first."""
    with open(path, encoding="utf-8") as f:
        d = json.load(f)
    reply, changed = None, False
    if command == 1:
        reply = b""
    elif command == 2:
        reply = block(d)
    elif command == 3 and payload:
        changed = write(d, payload[0], payload[1:])
        reply = b"" if changed else None
    elif command == 4 and len(payload) == 5:
        first, count = struct.unpack(">IB", payload)
        rows = d["readings"][first:first + count]
        if len(rows) == count:
            reply = b"".join(struct.pack(">hh", tenths(r[0]), tenths(r[1] if len(r) > 1 else -1000)) for r in rows)
    elif command == 5 and d["state"] == "recording":
        d["state"], changed, reply = "stopped", True, b""
    if changed:
        with open(path, "w", encoding="utf-8") as f:
            json.dump(d, f, ensure_ascii=False, indent=1)
    return b"\1" if reply is None else b"\0" + reply


def frame(command, payload):
    body = bytes([command]) + struct.pack(">H", len(payload)) + payload
    return b"\x55" + body + bytes([sum(body) & 0xFF])


def main(path):
    libc = ctypes.CDLL(None)
    socat = subprocess.Popen(["socat", "pty,raw,echo=0,link=" + DEVICE, "pty,raw,echo=0,link=" + END],
                             preexec_fn=lambda: libc.prctl(1, signal.SIGTERM))  # PR_SET_PDEATHSIG
    for stop in (signal.SIGTERM, signal.SIGINT):
        signal.signal(stop, lambda *_: sys.exit(0))
    while not (os.path.exists(DEVICE) and os.path.exists(END)):
        time.sleep(0.05)
    fd = os.open(END, os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd)
    print("ready", flush=True)
    buffer = b""
    try:
        while True:
            buffer += os.read(fd, 1024)
            while True:
                buffer = buffer[buffer.find(b"\x55"):] if b"\x55" in buffer else b""
                if len(buffer) < 4:
                    break
                length = struct.unpack(">H", buffer[2:4])[0]
                if len(buffer) < length + 5:
                    break
                request, buffer = buffer[:length + 5], buffer[length + 5:]
                if sum(request[1:-1]) & 0xFF == request[-1]:
                    os.write(fd, frame(request[1], answer(path, request[1], request[4:-1])))
                else:
                    buffer = request[1:] + buffer
    finally:
        socat.terminate()


if __name__ == "__main__":
    main(sys.argv[1])
