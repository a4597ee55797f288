#!/bin/sh
# install.sh - the "driver install" of the simulated DAQ board (the stand-in for the
# board driver, stubs/daq/cbw32.c), for running TracerDAQ under Mono.  It writes the
# registry values that the program reads, into Mono's registry files:
#   HKLM\Software\Universal Library  RootDir = this folder with a trailing slash, where
#        ULPropsInfo finds ULProps.txt (the vendor file of the simulated board);
#   HKCU\SOFTWARE\RentaZa\Daq Device\Hardware Info\SIM-DAQ  compositeInputSupport and
#        compositeOutputSupport = binary {0}, read by MccDaq.IsCompositeDevice.
# Mono keeps HKLM under $MONO_REGISTRY_PATH/LocalMachine (default
# /etc/mono/registry/LocalMachine) and HKCU under ~/.mono/registry/CurrentUser, one
# folder per key (names in lower case) with a values.xml.  Running it again rewrites the
# same files.  Usage: sh stubs/daq/install.sh
set -e

here=$(cd "$(dirname "$0")" && pwd)
hklm="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine"
hkcu="${HOME:?HOME is not set}/.mono/registry/CurrentUser"

xml_escape() {
    printf '%s' "$1" | sed -e 's/&/\&amp;/g' -e 's/</\&lt;/g' -e 's/>/\&gt;/g' -e 's/"/\&quot;/g'
}

key="$hklm/software/universal library"
mkdir -p "$key"
cat > "$key/values.xml" <<EOF
<values>
<value name="RootDir"
type="string">$(xml_escape "$here/")</value>
</values>
EOF

key="$hkcu/software/rentaza/daq device/hardware info/sim-daq"
mkdir -p "$key"
cat > "$key/values.xml" <<EOF
<values>
<value name="compositeInputSupport"
type="bytearray">AA==</value>
<value name="compositeOutputSupport"
type="bytearray">AA==</value>
</values>
EOF

echo "Simulated DAQ board installed: RootDir=$here/ (HKLM in $hklm, HKCU in $hkcu)"
