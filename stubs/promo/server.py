# Replacement of the promo server (the real one is not here): serves this folder's files under
# /promo/ on 127.0.0.1, also when it is used as an HTTP proxy (http_proxy=http://127.0.0.1:PORT).
# Usage: python3 stubs/promo/server.py PORT
import functools, http.server, os, sys, urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        # A proxy request names the whole URL; only its path is served.
        path = urllib.parse.urlsplit(path).path
        return super().translate_path(path[len("/promo"):] if path.startswith("/promo/") else "/missing")


folder = os.path.dirname(os.path.abspath(__file__))
http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), functools.partial(Handler, directory=folder)).serve_forever()
