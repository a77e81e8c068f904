#!/usr/bin/env bash
# Builds the grouper stand-in (genrsa.c) under both library names into each folder given.
set -euo pipefail
src="$(dirname "$0")/genrsa.c"
for dir in "$@"; do
  for year in 2022 2023; do gcc -shared -fPIC -o "$dir/libgenrsa${year}MSC.so" "$src"; done
done
