#!/usr/bin/env bash
# Builds everything, starts the stand-in instrument (stubs/instrument/start.sh) and runs every
# test inside its network namespace, under Xvfb. Run as root.
set -e
cd "$(dirname "$0")/.."
dotnet build
bash stubs/instrument/start.sh
ip netns exec lanvotro env MONO_IOMAP=all xvfb-run -a dotnet test --no-build
