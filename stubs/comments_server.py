#!/usr/bin/env python3
"""Stand-in for the comments server's comments.php, where FeedbackForm POSTs each customer
feedback record when CommentsRecPath names an address that answers a ping.

Listens on 127.0.0.1 port 80 (the URL has no port), takes the form fields time, EmpId and
result, appends them as the line "time,EmpId,result" to comments.rec in the folder it runs
in, and answers 200."""
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs


class Comments(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/comments.php":
            self.send_error(404)
            return
        length = int(self.headers.get("Content-Length", 0))
        fields = parse_qs(self.rfile.read(length).decode("utf-8"))
        record = ",".join(fields.get(name, [""])[0] for name in ("time", "EmpId", "result"))
        with open("comments.rec", "a", encoding="utf-8") as rec:
            rec.write(record + "\n")
        self.send_response(200)
        self.end_headers()


HTTPServer(("127.0.0.1", 80), Comments).serve_forever()
