# A stand-in for the game's ad server, reached as an HTTP proxy (http_proxy=http://127.0.0.1:PORT):
# video_ads.php?p=APP answers from campaigns.json; videos come from this folder.
import http.server, json, os, sys, urllib.parse

here = os.path.dirname(os.path.abspath(__file__))


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        path = os.path.join(here, os.path.basename(url.path))
        if path.endswith("video_ads.php"):
            campaign = json.load(open(os.path.join(here, "campaigns.json"))).get(dict(urllib.parse.parse_qsl(url.query)).get("p"))
            body = json.dumps(dict(campaign, status=True) if campaign else {"status": False}).encode()
        elif path.endswith(".mp4") and os.path.isfile(path):
            body = open(path, "rb").read()
        else:
            return self.send_error(404)
        self.send_response(200)
        self.end_headers()
        self.wfile.write(body)


server = http.server.HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8080), Handler)
print("ad server on 127.0.0.1:%d" % server.server_port, flush=True)
server.serve_forever()
