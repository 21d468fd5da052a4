#!/bin/sh
# Stand-in for the registry keys that installed IVI drivers leave on Windows, as InstalledDriverModelFactory reads
# them through Microsoft.Win32.Registry. Mono keeps that registry in files (MONO_REGISTRY_PATH names the folder):
# one directory per key, key names lower-cased, the key's values in its values.xml. This writes them there.
#   usage: seed-registry.sh REGISTRY_DIR BUILD_DIR     (BUILD_DIR holds the built Ivi.ConfigServer.Interop.dll)
#   HKLM\SOFTWARE\IVI                       IviStandardRootDir = REGISTRY_DIR/ivi; its Bin holds the driver modules:
#                                           AcmeDmm_64.dll, a copy of the built stub DLL (file version 1.0.0.0)
#   HKLM\SOFTWARE\IVI\ConfigurationServer   MasterStore = stubs/Ivi.ConfigServer.Interop/IviConfigurationStore.xml
#   HKLM\SOFTWARE\IVI\<vendor>\AcmeDmm\CurrentVersion\SFP\AcmeDmmPanel.exe   a soft front panel of that driver:
#                                           Bin/acmedmmpanel.exe is a copy of stubs/sfp/sfp-standin.sh
#   HKLM\SOFTWARE\IVI\<vendor>\MMI\AcmeDmmMmi\ModelList\DMM-100              an MMI (Mono lower-cases the model)
# <vendor> is the key segment the code names.
set -e
mkdir -p "$1"
dir=$(cd "$1" && pwd)
stubs=$(cd "$(dirname "$0")/.." && pwd)
ivi="$dir/LocalMachine/software/ivi"
vendor="$ivi/agilent"
values() { # KEY_DIR NAME=VALUE...
	mkdir -p "$1"
	key="$1"; shift
	{ echo "<values>"; for nv; do echo "<value name=\"${nv%%=*}\" type=\"string\">${nv#*=}</value>"; done; echo "</values>"; } > "$key/values.xml"
}
mkdir -p "$dir/ivi/Bin"
cp "$2/Ivi.ConfigServer.Interop.dll" "$dir/ivi/Bin/AcmeDmm_64.dll"
cp "$stubs/sfp/sfp-standin.sh" "$dir/ivi/Bin/acmedmmpanel.exe"
values "$ivi" "IviStandardRootDir=$dir/ivi"
values "$ivi/configurationserver" "MasterStore=$stubs/Ivi.ConfigServer.Interop/IviConfigurationStore.xml"
values "$vendor/acmedmm/currentversion/sfp/acmedmmpanel.exe" "Description=ACME multimeter soft front panel" "InstallDir=$dir/ivi/Bin" "Version=2.0.0.0"
values "$vendor/mmi/acmedmmmmi" "Description=ACME multimeter MMI" "InstallDir=$dir/ivi/Bin" "Version=1.0.0.0"
mkdir -p "$vendor/mmi/acmedmmmmi/modellist/dmm-100"
