#!/usr/bin/env bash
# Builds the setup, its stand-ins and the tests, then runs every test under Xvfb with the xunit console
# runner. As root it first mounts what the install-location tests judge: a small volume (under 1GB free)
# and a read-only folder; the registry goes to a folder of this run.
set -u
cd "$(dirname "$0")/.."
dotnet build tests/Setup.Tests -c Release -nologo -v q || exit 1

work=$(mktemp -d)
cleanup() { umount "$work/small" "$work/readonly" 2>/dev/null; rm -rf "$work"; }
trap cleanup EXIT
mkdir -p "$work/small" "$work/readonly" "$work/registry"
truncate -s 8M "$work/small.img" && mkfs.ext2 -q -F "$work/small.img" && mount -o loop "$work/small.img" "$work/small" ||
  echo "tests/run.sh: could not mount the small volume; its test will fail"
mount --bind "$work/readonly" "$work/readonly" && mount -o remount,bind,ro "$work/readonly" ||
  echo "tests/run.sh: could not make the read-only folder; its test will fail"
export SETUP_TEST_SMALL_VOLUME="$work/small" SETUP_TEST_READONLY_FOLDER="$work/readonly" MONO_REGISTRY_PATH="$work/registry"

xvfb-run -a -s "-screen 0 1024x768x24" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
  tests/Setup.Tests/bin/Release/net48/Setup.Tests.dll -noshadow "$@"
