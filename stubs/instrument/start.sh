#!/usr/bin/env bash
# Starts the stand-in instrument on 127.0.0.1 inside the namespace "lanvotro" (made by netns.sh),
# serving the folder $LANVOTRO_FTP_ROOT (default /tmp/lanvotro/instrument) as its FTP root. Does
# nothing when it already runs.
set -e
here=$(cd "$(dirname "$0")" && pwd)
bash "$here/netns.sh"
root=${LANVOTRO_FTP_ROOT:-/tmp/lanvotro/instrument}
mkdir -p "$root"
if ! ip netns pids lanvotro | xargs -r ps -o args= -p | grep -q instrument.py; then
  ip netns exec lanvotro /usr/bin/python3 "$here/instrument.py" --ip 127.0.0.1 --root "$root" \
    --owner Lanvotro --mac 0.4.163.1.2.3 --type PR > "$(dirname "$root")/instrument.log" 2>&1 &
  sleep 1
fi
