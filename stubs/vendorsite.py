#!/usr/bin/env python3
"""Stand-in for the vendor's site, apps.vendorsite.example, which this machine can't reach.
A small HTTP proxy on 127.0.0.1, its port from the first argument; the program reaches it
through http_proxy. A GET for http://apps.vendorsite.example/NAME is answered with the file
NAME of stubs/site/ (404 where there is none)."""
import http.server, os, sys, urllib.parse

SITE_HOST = "apps.vendorsite.example"
SITE_DIR = os.path.join(os.path.dirname(os.path.abspath(__file__)), "site")


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        host = url.hostname or self.headers.get("Host", "").split(":")[0]
        name = os.path.basename(url.path)
        path = os.path.join(SITE_DIR, name)
        if host != SITE_HOST or not name or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
