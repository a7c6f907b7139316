#!/usr/bin/env python3
"""Stand-in for the vendor's licence server (http://license-vendor.example/EMUCrypt/app.php),
which cannot be had here. Point the program's HTTP proxy at it.
It always refuses: every POST is answered "invalid", whatever it is sent.
It prints one line a request: the form's user, pass and seed, or an uploaded file's name and lines.
Usage: license_server.py PORT   (listens on 127.0.0.1)"""
import email
import sys
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        kind = self.headers.get("Content-Type", "")
        if kind.startswith("multipart/form-data"):
            message = email.message_from_bytes(b"Content-Type: " + kind.encode() + b"\r\n\r\n" + body)
            for part in message.get_payload():
                lines = part.get_payload(decode=True).decode("utf-8-sig", "replace").splitlines()
                print("file=%s lines=%s" % (part.get_filename(), "|".join(lines)), flush=True)
        else:
            form = urllib.parse.parse_qs(body.decode("ascii", "replace"), keep_blank_values=True)
            print(" ".join("%s=%s" % (name, form.get(name, [""])[0]) for name in ("user", "pass", "seed")), flush=True)
        answer = b"invalid"
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)

    def log_message(self, *args):
        pass


server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
print("listening on 127.0.0.1:%d" % server.server_address[1], flush=True)
server.serve_forever()
