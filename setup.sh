#!/usr/bin/env bash
# Installs what the tests and the example need on a Debian machine with the .NET SDK: Mono and
# the hosts that stand in for Windows here, the zh_CN (GB2312) locale, and the Windows API
# stand-in in stubs/winapi.
set -e
cd "$(dirname "$0")"
packages="mono-complete xvfb xauth vsftpd mono-fastcgi-server4 nginx-light gcc locales"
missing=""
for p in $packages; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi
locale -a | grep -qx zh_CN || localedef -i zh_CN -f GB2312 zh_CN
gcc -shared -fPIC -o stubs/winapi/libwinapi.so stubs/winapi/winapi.c
