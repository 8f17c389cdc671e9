#!/bin/bash
# Stand-in Windows for the installer on this host: prepares what Windows has and Mono lacks,
# then runs the command it is given, e.g. `stubs/windows.sh mono src/bin/Debug/net48/oyvnInstall.exe`.
# - Mono's registry: HKLM SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall and
#   HKCU SOFTWARE\Microsoft\Windows\CurrentVersion\Run (one lower-case folder a key).
# - WINDIR, the folder C:/Windows here, with System32, SysWoW64 and Fonts; MONO_IOMAP=all for
#   '\' paths.
set -e
machine=${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine
user=$HOME/.mono/registry/CurrentUser
mkdir -p "$machine/software/microsoft/windows/currentversion/uninstall" \
         "$user/software/microsoft/windows/currentversion/run"
mkdir -p C:/Windows/System32 C:/Windows/SysWoW64 C:/Windows/Fonts
export WINDIR=$PWD/C:/Windows MONO_IOMAP=all
exec "$@"
