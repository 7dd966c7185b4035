#!/usr/bin/env python3
# Stand-in for the cloud platform the program logs in to and uploads loggers' records to
# (LanroVel.Utils.HttpHelper). Answers the login (POST /apiLoginAction.do, form userName and
# password) and the upload (POST /apiUploadAction.do, JSON with userName, password, parameterID,
# serialNum, modelDesc, records) with {"success": true|false}, accepting only the account it is
# started with, and keeps each upload (without the password) as
# FOLDER/<serialNum>_<parameterID>.json.
# Usage: python3 stubs/cloud.py PORT USER PASSWORD FOLDER   (listens on 127.0.0.1:PORT)
import json
import os
import sys
import urllib.parse
from http.server import BaseHTTPRequestHandler, HTTPServer

port, user, password, folder = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]
os.makedirs(folder, exist_ok=True)


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        if self.path == "/apiLoginAction.do":
            form = urllib.parse.parse_qs(body)
            ok = form.get("userName") == [user] and form.get("password") == [password]
        elif self.path == "/apiUploadAction.do":
            data = json.loads(body)
            ok = data.get("userName") == user and data.get("password") == password
            if ok:
                name = "%s_%s.json" % (data["serialNum"], data["parameterID"])
                with open(os.path.join(folder, name), "w", encoding="utf-8") as f:
                    del data["password"]
                    json.dump(data, f, ensure_ascii=False)
        else:
            self.send_error(404)
            return
        reply = json.dumps({"success": ok}).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


HTTPServer(("127.0.0.1", port), Handler).serve_forever()
