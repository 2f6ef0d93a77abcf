"""Stand-in for the leaderboard web server, not the real one: keeps posted times in memory and checks no key.
python3 stubs/leaderboard_server.py PORT (0 takes a free one)"""
import json, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

rides = []


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        form = parse_qs(self.rfile.read(int(self.headers['Content-Length'])).decode())
        print('posted', json.dumps(form, sort_keys=True), flush=True)
        rides.append((form['time'][0], form['name'][0]))
        self.answer('kept')

    def do_GET(self):
        best = sorted(rides, key=lambda ride: float(ride[0]))[:50]
        self.answer(json.dumps({'times': [t for t, n in best], 'names': [n for t, n in best]}))

    def answer(self, text):
        self.send_response(200)
        self.send_header('Content-Length', str(len(text.encode())))
        self.end_headers()
        self.wfile.write(text.encode())


server = HTTPServer(('127.0.0.1', int(sys.argv[1])), Handler)
print('listening on port', server.server_port, flush=True)
server.serve_forever()
