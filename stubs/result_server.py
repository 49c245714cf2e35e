"""Stand-in for the result server: answers a GET with 200, saves each PUT's body
as its path's name in FOLDER. Usage: result_server.py PORT FOLDER"""
import http.server, os, sys


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        self.send_response(200)
        self.end_headers()

    def do_PUT(self):
        with open(os.path.join(sys.argv[2], os.path.basename(self.path)), 'wb') as f:
            f.write(self.rfile.read(int(self.headers['Content-Length'])))
        self.do_GET()


http.server.HTTPServer(('localhost', int(sys.argv[1])), Handler).serve_forever()
