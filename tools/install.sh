#!/usr/bin/env bash
# Installs what a clean machine lacks to build and run this project: Mono (runtime, WinForms,
# SOAP formatter), Xvfb with xauth for the window, and libgdiplus. The .NET SDK is already there.
set -euo pipefail
need=()
for p in mono-devel libmono-system-windows-forms4.0-cil \
         libmono-system-runtime-serialization-formatters-soap4.0-cil xvfb xauth libgdiplus; do
  dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq --no-install-recommends "${need[@]}"
fi
