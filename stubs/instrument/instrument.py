#!/usr/bin/python3
"""STAND-IN for one press instrument on a loopback address (the real device is not rebuilt).

It answers the discovery probes "Y" and "X" on UDP port 65535 with a 'B' reply, and serves a
folder as the instrument's FTP root on port 21 (anonymous, with write rights), listing folders in
the DOS form that the program parses. The FTP work is done by Debian's python3-pyftpdlib.
"""
import argparse
import os
import socket
import threading
import time

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.filesystems import AbstractedFS
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class DosFS(AbstractedFS):
    """LIST lines as 'MM-DD-YY  hh:mmAM  <DIR>  name' or 'MM-DD-YY  hh:mmAM  1234  name'."""

    def format_list(self, basedir, listing, ignore_err=True):
        for name in listing:
            try:
                st = self.lstat(os.path.join(basedir, name))
            except OSError:
                if ignore_err:
                    continue
                raise
            size = '<DIR>' if self.isdir(os.path.join(basedir, name)) else str(st.st_size)
            stamp = time.strftime('%m-%d-%y  %I:%M%p', time.localtime(st.st_mtime))
            yield ('%s  %s  %s\r\n' % (stamp, size, name)).encode('utf8')


def answer_discovery(ip, reply):
    sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    sock.bind((ip, 65535))
    while True:
        data, sender = sock.recvfrom(64)
        if data in (b'Y', b'X'):
            sock.sendto(reply, sender)


def main():
    parser = argparse.ArgumentParser(description=__doc__)
    parser.add_argument('--ip', default='127.0.0.1')
    parser.add_argument('--root', required=True, help='folder served as the FTP root')
    parser.add_argument('--owner', default='Lanvotro')
    parser.add_argument('--mac', default='0.4.163.1.2.3', help='dot-separated decimal bytes')
    parser.add_argument('--type', default='PR', help='PR or PR2')
    args = parser.parse_args()

    # Fields: MAC / IP / firmware / spare / owner / device type / build / hardware.
    reply = ('B%s/%s/12/0/%s/%s/345/2' % (args.mac, args.ip, args.owner, args.type)).encode('ascii')
    threading.Thread(target=answer_discovery, args=(args.ip, reply), daemon=True).start()

    os.makedirs(args.root, exist_ok=True)
    authorizer = DummyAuthorizer()
    authorizer.add_anonymous(args.root, perm='elradfmwMT')
    handler = FTPHandler
    handler.authorizer = authorizer
    handler.abstracted_fs = DosFS
    FTPServer((args.ip, 21), handler).serve_forever()


if __name__ == '__main__':
    main()
