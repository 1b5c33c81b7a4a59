# Stands in for the SFTP service (port 1699) of one "1297" Ethernet servo board: AlvaLix's SFTPOperation
# uploads, lists, reads and deletes motion files in /app/Documents/Movie there. Serves <root> as "/" on <ip>:<port>,
# logs in <user>/<password> only. Runs on Debian's python3-paramiko; started by ServoBoards (Board.cs); ends when its stdin closes.
import os, socket, sys, threading
import paramiko
from paramiko import SFTPAttributes, SFTPHandle, SFTPServer, SFTPServerInterface, SFTP_OK

ip, port, root, user, password = sys.argv[1], int(sys.argv[2]), sys.argv[3], sys.argv[4], sys.argv[5]
key = paramiko.ECDSAKey.generate()


def local(path):
    return os.path.join(root, os.path.normpath("/" + path).lstrip("/"))


class Server(paramiko.ServerInterface):
    def check_auth_password(self, u, p):
        return paramiko.AUTH_SUCCESSFUL if (u, p) == (user, password) else paramiko.AUTH_FAILED

    def get_allowed_auths(self, u):
        return "password"

    def check_channel_request(self, kind, chanid):
        return paramiko.OPEN_SUCCEEDED if kind == "session" else paramiko.OPEN_FAILED_ADMINISTRATIVELY_PROHIBITED


class Handle(SFTPHandle):
    def stat(self):
        return SFTPAttributes.from_stat(os.fstat(self.readfile.fileno()))


class Sftp(SFTPServerInterface):
    def list_folder(self, path):
        try:
            p = local(path)
            return [SFTPAttributes.from_stat(os.stat(os.path.join(p, n)), n) for n in os.listdir(p)]
        except OSError as e:
            return SFTPServer.convert_errno(e.errno)

    def stat(self, path):
        try:
            return SFTPAttributes.from_stat(os.stat(local(path)))
        except OSError as e:
            return SFTPServer.convert_errno(e.errno)

    lstat = stat

    def open(self, path, flags, attr):
        try:
            fd = os.open(local(path), flags | getattr(os, "O_BINARY", 0), 0o644)
            mode = "wb" if flags & os.O_WRONLY else ("r+b" if flags & os.O_RDWR else "rb")
            f = os.fdopen(fd, mode)
        except OSError as e:
            return SFTPServer.convert_errno(e.errno)
        h = Handle(flags)
        h.filename, h.readfile, h.writefile = local(path), f, f
        return h

    def remove(self, path):
        try:
            os.remove(local(path))
        except OSError as e:
            return SFTPServer.convert_errno(e.errno)
        return SFTP_OK


def serve(conn):
    t = paramiko.Transport(conn)
    t.add_server_key(key)
    t.set_subsystem_handler("sftp", SFTPServer, Sftp)
    try:
        t.start_server(server=Server())
    except Exception:
        t.close()


sock = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
sock.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
sock.bind((ip, port))
sock.listen(8)
threading.Thread(target=lambda: (sys.stdin.read(), os._exit(0)), daemon=True).start()
print("ready", flush=True)
while True:
    c, _ = sock.accept()
    threading.Thread(target=serve, args=(c,), daemon=True).start()
