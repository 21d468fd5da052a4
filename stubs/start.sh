#!/bin/sh
# Starts the built program (src/bin/Debug/net48/IoConfig.exe) under Mono with the stand-ins of stubs/:
# the configuration store seed and hardware file, the PXI topology, the IVI configuration store, the
# registry keys of the installed drivers, and the driver catalogue and version files as its web addresses.
# Everything it changes is kept under $IOCONFIG_HOME (default ~/.ioconfig) and the user's settings folder.
set -e
repo=$(cd "$(dirname "$0")/.." && pwd)
exe="$repo/src/bin/Debug/net48"
home="${IOCONFIG_HOME:-$HOME/.ioconfig}"
export MONO_IOMAP=all
export IOCONFIG_STORE="$home/store" IOCONFIG_STATE="$home/state"
export IOCONFIG_SEED="$repo/stubs/IoConfigStore/seed/ioconfig.seed"
export IOCONFIG_HARDWARE="$repo/stubs/IoConfigStore/seed/hardware.txt"
export IOCONFIG_PXI_TOPOLOGY="$repo/stubs/pxi/topology.txt"
export IVI_CONFIG_STORE="$repo/stubs/Ivi.ConfigServer.Interop/IviConfigurationStore.xml"
export MONO_REGISTRY_PATH="$home/registry"
[ -d "$MONO_REGISTRY_PATH/LocalMachine" ] || sh "$repo/stubs/web/seed-registry.sh" "$MONO_REGISTRY_PATH" "$exe"
settings="${XDG_CONFIG_HOME:-$HOME/.config}/IoConfig"
if [ ! -f "$settings/ConfigSettings.xml" ]; then
	mkdir -p "$settings"
	cat > "$settings/ConfigSettings.xml" <<XML
<settings>
  <setting key="DriverUpdate.DriverInformationDownload" value="file://$repo/stubs/web/drivers.xml" />
  <setting key="VersionUpdate.VersionUpdateUrl" value="file://$repo/stubs/web/iols-version.xml" />
</settings>
XML
fi
exec mono "$exe/IoConfig.exe" "$@"
