# Stand-in for the mail server: a small SMTP catcher that writes each message it receives to a folder.
import asyncore, os, smtpd, sys, time

class Catcher(smtpd.SMTPServer):
    def process_message(self, peer, mailfrom, rcpttos, data, **kwargs):
        name = os.path.join(sys.argv[2], "%.6f.eml" % time.time())
        with open(name, "wb") as f:
            f.write(data if isinstance(data, bytes) else data.encode())

Catcher(("127.0.0.1", int(sys.argv[1])), None, decode_data=False)
asyncore.loop()
