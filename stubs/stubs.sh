# Sourced by start.sh and test.sh: installs the Debian packages WebComDev needs here, builds the Win32
# stand-in beside the exe and starts the other stand-ins (see README), stopping them when the script ends.

stubs_packages() {
    local missing=()
    for package in mono-complete xvfb xauth gcc socat snmpd python3; do
        dpkg -s "$package" >/dev/null 2>&1 || missing+=("$package")
    done
    if [ ${#missing[@]} -gt 0 ]; then
        apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
    fi
}

# stubs_start DIR: builds everything, then starts the stand-ins for the folder of the exe (or of the tests),
# where the program looks for its ports and files.
stubs_start() {
    local dir=$1
    stubs_packages
    dotnet build WebComDev.sln -nologo -v q
    for lib in user32 winmm; do
        gcc -shared -fPIC -O2 -Wl,-soname,lib$lib.so -o "$dir/lib$lib.so" stubs/win32.c -ldl
    done
    export STUBS_PRELOAD="$dir/libuser32.so $dir/libwinmm.so"
    trap stubs_stop EXIT
    # The board on COM3 and the modem on COM4 beside the exe, each with its state file.
    local devices=$PWD/stubs/devices/bin/Debug/net48/devices.exe
    [ -f "$dir/board.txt" ] || printf 'ptt=0\naux=0\ntemp=21.5;19;;;;;;;;\nled=0000000000\ntext=\n' > "$dir/board.txt"
    socat pty,raw,echo=0,link="$dir/COM3" EXEC:"mono $devices $dir/board.txt" &
    socat pty,raw,echo=0,link="$dir/COM4" EXEC:"mono $devices $dir/modem.txt" &
    # The SNMP agent on udp 127.0.0.1:161 and the RSS feeds on localhost:8000.
    /usr/sbin/snmpd -f -Lo -C -c "$PWD/stubs/snmpd.conf" >/dev/null &
    python3 -m http.server 8000 --bind 127.0.0.1 --directory stubs/feeds >/dev/null 2>&1 &
    for _ in $(seq 50); do [ -e "$dir/COM3" ] && [ -e "$dir/COM4" ] && break; sleep 0.1; done
}

stubs_stop() {
    local pids
    pids=$(jobs -p)
    [ -z "$pids" ] || kill $pids 2>/dev/null || true
}
