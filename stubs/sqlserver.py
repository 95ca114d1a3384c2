#!/usr/bin/env python3
"""SQL Server stand-in: a small TDS 7.4 listener on 127.0.0.1 that runs every query it receives,
as sent, on one SQLite database shared by all its connections. No encryption, no login check.
Usage: sqlserver.py PORT [SQL FILE ...]  (the files are loaded first, in order)"""
import socketserver, sqlite3, struct, sys, threading

COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
db = sqlite3.connect(':memory:', check_same_thread=False, isolation_level=None)
lock = threading.Lock()


def b_varchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def done(token, status, count=0, command=0):
    return struct.pack('<BHHQ', token, status, command, count)


def error(message):
    body = struct.pack('<iBBH', 50000, 1, 16, len(message)) + message.encode('utf-16-le') + b_varchar('') + b_varchar('') + struct.pack('<i', 0)
    return struct.pack('<BH', 0xAA, len(body)) + body + done(0xFD, 0x02)


def result(cursor, rows):
    """COLMETADATA and ROW tokens: whole numbers as 8-byte INTN, everything else as NVARCHAR"""
    names = [column[0] for column in cursor.description]
    numeric = [all(isinstance(row[i], int) for row in rows if row[i] is not None) for i in range(len(names))]
    out = struct.pack('<BH', 0x81, len(names))
    for name, number in zip(names, numeric):
        out += struct.pack('<IH', 0, 0x01) + (b'\x26\x08' if number else b'\xE7\x40\x1F' + COLLATION) + b_varchar(name)
    for row in rows:
        out += b'\xD1'
        for value, number in zip(row, numeric):
            if value is None:
                out += b'\x00' if number else b'\xFF\xFF'
            elif number:
                out += struct.pack('<Bq', 8, value)
            else:
                data = str(value).encode('utf-16-le')
                out += struct.pack('<H', len(data)) + data
    return out


def run(sql, parameters, rpc):
    try:
        with lock:
            cursor = db.execute(sql, parameters)
            rows = cursor.fetchall() if cursor.description else None
    except sqlite3.Error as e:
        return error(str(e))
    if rows is None:
        out, count, command = b'', max(cursor.rowcount, 0), 0xC3
    else:
        out, count, command = result(cursor, rows), len(rows), 0xC1
    if rpc:
        return out + done(0xFF, 0x10, count, command) + b'\x79' + struct.pack('<i', 0) + done(0xFE, 0x00, 0, 0xE0)
    return out + done(0xFD, 0x10, count, command)


def read_nvarchar(data, at, max_length):
    """A NVARCHAR value at data[at:]: a 2-byte length, or PLP chunks when the maximum length is 0xFFFF"""
    if max_length != 0xFFFF:
        (length,) = struct.unpack_from('<H', data, at)
        if length == 0xFFFF:
            return None, at + 2
        return data[at + 2:at + 2 + length].decode('utf-16-le'), at + 2 + length
    (total,) = struct.unpack_from('<Q', data, at)
    at += 8
    if total == 0xFFFFFFFFFFFFFFFF:
        return None, at
    chunks = b''
    while True:
        (length,) = struct.unpack_from('<I', data, at)
        at += 4
        if length == 0:
            return chunks.decode('utf-16-le'), at
        chunks += data[at:at + length]
        at += length


def rpc(data):
    """sp_executesql: its first parameter is the statement, its second the declarations, the rest are bound by name"""
    at = struct.unpack_from('<I', data)[0] + 6
    parameters = []
    while at < len(data):
        name = data[at + 1:at + 1 + 2 * data[at]].decode('utf-16-le').lstrip('@')
        at += 1 + 2 * data[at] + 1
        kind = data[at]
        if kind == 0xE7:
            value, at = read_nvarchar(data, at + 8, struct.unpack_from('<H', data, at + 1)[0])
        elif kind == 0x26:
            length = data[at + 2]
            value = int.from_bytes(data[at + 3:at + 3 + length], 'little', signed=True) if length else None
            at += 3 + length
        else:
            return error('parameter type 0x%02X is not supported' % kind)
        parameters.append((name, value))
    return run(parameters[0][1], dict(parameters[2:]), True)


class Handler(socketserver.BaseRequestHandler):
    def receive(self, size):
        data = b''
        while len(data) < size:
            part = self.request.recv(size - len(data))
            if not part:
                raise EOFError
            data += part
        return data

    def send(self, payload):
        for at in range(0, max(len(payload), 1), 4088):
            part = payload[at:at + 4088]
            last = 0x01 if at + 4088 >= len(payload) else 0x00
            self.request.sendall(struct.pack('>BBHHBB', 0x04, last, len(part) + 8, 0, 1, 0) + part)

    def handle(self):
        try:
            while True:
                data, last = b'', False
                while not last:
                    kind, status, length = struct.unpack('>BBH4x', self.receive(8))
                    data += self.receive(length - 8)
                    last = status & 0x01
                if kind == 0x12:
                    self.send(struct.pack('>BHHBHHB', 0x00, 11, 6, 0x01, 17, 1, 0xFF) + bytes([16, 0, 0, 0, 0, 0, 0x02]))
                elif kind == 0x10:
                    env = b'\x07\x05' + COLLATION + b'\x00'
                    ack = b'\x01\x74\x00\x00\x04' + b_varchar('sqlserver.py') + bytes([16, 0, 0, 0])
                    self.send(struct.pack('<BH', 0xE3, len(env)) + env + struct.pack('<BH', 0xAD, len(ack)) + ack + done(0xFD, 0))
                elif kind == 0x01:
                    self.send(run(data[struct.unpack_from('<I', data)[0]:].decode('utf-16-le'), {}, False))
                elif kind == 0x03:
                    self.send(rpc(data))
        except (EOFError, ConnectionError):
            pass


if __name__ == '__main__':
    for name in sys.argv[2:]:
        with open(name, encoding='utf-8') as f:
            db.executescript(f.read())
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    with socketserver.ThreadingTCPServer(('127.0.0.1', int(sys.argv[1])), Handler) as server:
        server.daemon_threads = True
        server.serve_forever()
