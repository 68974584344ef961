#!/usr/bin/env bash
# The start command: builds what is needed, brings up the stand-ins and starts the program.
#   stubs/run.sh [--usb fcu|boot|lp]
# - the serial bus: a socat pty pair whose program end is run/COM1 (the New Project dialog's default
#   port) and whose other end the device simulator answers on;
# - the device simulator (stubs/FcuSimulator), with the chosen device plugged into "USB";
# - the update server (stubs/UpdateServer), reached through http_proxy;
# - the program, from run/, with MONO_IOMAP, MONO_REGISTRY_PATH, http_proxy and the serial shim set.
# Everything it started is stopped when the program exits. Ports: FCU_USB_PORT (47800) and
# FCU_UPDATE_PORT (47880).
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
cd "$root"

usb_args=()
while [ $# -gt 0 ]; do
    case "$1" in
        --usb) usb_args=(--usb "$2"); shift 2 ;;
        *) echo "usage: stubs/run.sh [--usb fcu|boot|lp]" >&2; exit 2 ;;
    esac
done

export FCU_USB_PORT="${FCU_USB_PORT:-47800}"
update_port="${FCU_UPDATE_PORT:-47880}"
bin=bin/Debug/net48

dotnet build FCU_Updater.sln -v quiet -nologo >/dev/null
shim=stubs/serial/ptyshim.so
if [ ! -f "$shim" ] || [ stubs/serial/ptyshim.c -nt "$shim" ]; then
    gcc -shared -fPIC -o "$shim" stubs/serial/ptyshim.c -ldl
fi

mkdir -p run
rm -f run/COM1 run/bus
pids=()
cleanup() {
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done
    wait 2>/dev/null || true
}
trap cleanup EXIT
trap 'exit 130' INT TERM

socat pty,raw,echo=0,link=run/COM1 pty,raw,echo=0,link=run/bus 2>run/socat.log &
pids+=($!)
for _ in $(seq 50); do [ -e run/COM1 ] && [ -e run/bus ] && break; sleep 0.1; done

mono "stubs/FcuSimulator/$bin/FcuSimulator.exe" --bus run/bus "${usb_args[@]}" >run/simulator.log 2>&1 &
pids+=($!)
mono "stubs/UpdateServer/$bin/UpdateServer.exe" --port "$update_port" >run/updateserver.log 2>&1 &
pids+=($!)
sleep 1

cd run
MONO_IOMAP=all MONO_REGISTRY_PATH="$root/stubs/registry" http_proxy="http://127.0.0.1:$update_port/" \
    LD_PRELOAD="$root/$shim" mono "$root/src/FCU_Updater/$bin/FCU_Updater.exe"
