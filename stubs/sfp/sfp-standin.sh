#!/bin/sh
# Stand-in for an instrument's soft front panel program: it records the VISA address it was started with
# (one line per start) in $IOCONFIG_STATE/sfp-launches.txt (default ~/.ioconfig/state).
state="${IOCONFIG_STATE:-$HOME/.ioconfig/state}"
mkdir -p "$state"
echo "$0 $*" >> "$state/sfp-launches.txt"
