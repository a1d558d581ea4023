#!/usr/bin/env python3
"""Stand-in for the web, which these machines lack: one HTTP server on 127.0.0.1 that HyperLyrics
reaches as its HTTP proxy (http_proxy). It answers by host:
- www.google.com/search?q=...&start=N: searches the pages under sites/ for all words of the query
  and lists ten results from N, each as <h3 class="r"><a href="...">;
- the hosts under sites/ (invented pages): their pages;
- www.evillabs.sk/evillyrics/: getkaraoke.php looks the song up in karaoke/ ("<artist> - <song>.kas",
  each "body;length;author") and in the uploads, and answers with an elkas:// link and the songs of
  the same artist; postkar.php keeps an upload;
- hyperlyrics.example (with or without www.): upload_filter.php keeps a posted filter;
  index.php?p=1_2_HyperLyrics-download names the installer of the version in the file that the
  environment variable LATEST_VERSION names (no installer while that file is missing).
Usage: server.py PORT"""
import html, os, re, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

HERE = os.path.dirname(os.path.abspath(__file__))
SITES = os.path.join(HERE, 'sites')
uploaded_karaoke = {}   # (artist, song) lowercased -> (artist, song, "body;length;author")
uploaded_filters = []


def words(text):
    return set(re.findall(r'\w+', text.lower()))


def pages():
    for host in sorted(os.listdir(SITES)):
        for folder, _, files in sorted(os.walk(os.path.join(SITES, host))):
            for name in sorted(files):
                path = os.path.join(folder, name)
                yield 'http://%s/%s' % (host, os.path.relpath(path, os.path.join(SITES, host))), path


def search(query, start):
    wanted = words(query)
    found = []
    for url, path in pages():
        text = open(path, encoding='utf-8').read()
        if wanted and wanted <= words(re.sub(r'<[^>]*>', ' ', text)):
            title = re.search(r'<title>(.*?)</title>', text, re.S | re.I)
            found.append((url, title.group(1) if title else url))
    items = ''.join('<li><h3 class="r"><a href="%s">%s</a></h3></li>\n' % (html.escape(u), html.escape(t))
                    for u, t in found[start:start + 10])
    return '<html><head><title>%s - Search</title></head><body><ol>\n%s</ol></body></html>' % (html.escape(query), items)


def karaoke_store():
    store = {}
    for name in sorted(os.listdir(os.path.join(HERE, 'karaoke'))):
        artist, _, song = name[:-len('.kas')].partition(' - ')
        with open(os.path.join(HERE, 'karaoke', name), encoding='utf-8') as f:
            store[(artist.lower(), song.lower())] = (artist, song, f.read().strip())
    store.update(uploaded_karaoke)
    return store


def elkas(number, kas):
    body, length, author = kas.split(';', 2)
    return 'elkas://%s;%d;%s;%s' % (body, number, length, author)


def get_karaoke(artist, song):
    store = karaoke_store()
    key = (artist.lower(), song.lower())
    if key not in store:
        return ('<HTML><HEAD><TITLE>Evil Lyrics - no karaoke file for %s - %s</TITLE></HEAD>'
                '<BODY></BODY></HTML>' % (artist, song))
    keys = sorted(store)
    page = ['<HTML><HEAD><TITLE>Evil Lyrics - karaoke file for %s - %s</TITLE></HEAD><BODY>' % store[key][:2],
            '<a href="%s">%s - %s</a>' % (elkas(keys.index(key), store[key][2]), store[key][0], store[key][1])]
    others = [k for k in keys if k[0] == key[0] and k != key]
    if others:
        page.append('<p>Karaoke files of other by the same artist:</p>')
        for k in others:
            a, s, kas = store[k]
            page.append('<a href="getkaraoke.php?id=%d&artist=%s&song=%s">%s - %s</a> <a href="%s">get</a>'
                        % (keys.index(k), a, s, a, s, elkas(keys.index(k), kas)))
    return '\n'.join(page + ['</BODY></HTML>'])


def download_page():
    try:
        with open(os.environ.get('LATEST_VERSION', '')) as f:
            version = f.read().strip()
    except OSError:
        return '<html><body>The download is being updated.</body></html>'
    return '<html><body><a href="files/HyperLyrics%s_Installer.zip">Download</a></body></html>' % version


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, text, content_type='text/html; charset=utf-8'):
        data = text.encode('utf-8')
        self.send_response(code)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def route(self, form):
        url = urlsplit(self.path)
        host, path = (url.hostname or self.headers.get('Host', '')).lower(), url.path
        query = {k: v[0] for k, v in parse_qs(url.query, keep_blank_values=True).items()}
        query.update(form)
        if host == 'www.google.com' and path == '/search':
            return self.answer(200, search(query.get('q', ''), int(query.get('start', '0') or 0)))
        if host == 'www.evillabs.sk' and path == '/evillyrics/getkaraoke.php':
            return self.answer(200, get_karaoke(query.get('artist', ''), query.get('song', '')))
        if host == 'www.evillabs.sk' and path == '/evillyrics/postkar.php':
            artist, song = query.get('artist', ''), query.get('song', '')
            if not artist or not query.get('karaoke'):
                return self.answer(200, 'ERROR: artist and karaoke needed', 'text/plain')
            uploaded_karaoke[(artist.lower(), song.lower())] = (
                artist, song, '%s;%s;%s' % (query['karaoke'], query.get('time', '0'), query.get('login', '')))
            return self.answer(200, 'OK: karaoke saved for %s - %s' % (artist, song), 'text/plain')
        if host in ('hyperlyrics.example', 'www.hyperlyrics.example'):
            if path == '/upload_filter.php' and form.get('domain'):
                uploaded_filters.append(form)
                return self.answer(200, 'OK: filter saved for %s' % form['domain'], 'text/plain')
            if path == '/index.php' and query.get('p') == '1_2_HyperLyrics-download':
                return self.answer(200, download_page())
        local = os.path.normpath(os.path.join(SITES, host, path.lstrip('/')))
        if local.startswith(SITES + os.sep) and os.path.isfile(local):
            with open(local, encoding='utf-8') as f:
                return self.answer(200, f.read())
        self.answer(404, '<html><body>Not found</body></html>')

    def do_GET(self):
        self.route({})

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length', 0))).decode('utf-8')
        self.route({k: v[0] for k, v in parse_qs(body, keep_blank_values=True).items()})

    def log_message(self, format, *args):
        pass


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
