#!/usr/bin/env bash
# Starts Web Search Assistant here, with the stand-ins of stubs/ for what it talks to:
# builds the program and the stand-ins, starts the search service stand-in on 127.0.0.1:18080
# and points the program's URL setting at it, starts the desktop search stand-in on
# 127.0.0.1:18081 over WSA_DESKTOP_FOLDER (default stubs/DesktopSearch/files), registers the
# browser stand-in, then runs the program under Mono, under Xvfb where there is no display.
# A .wsa file given as the argument is handed to the program to open.
set -e
files=()
for f in "$@"; do files+=("$(realpath "$f")"); done
folder=$(realpath "${WSA_DESKTOP_FOLDER:-$(dirname "$0")/DesktopSearch/files}")
cd "$(dirname "$0")/.."
dotnet build WebSearchAssistant.slnx -v q -nologo
bin=bin/Debug/net48
out=src/WebSearchAssistant/$bin
mono stubs/SearchService/$bin/SearchService.exe 18080 &
search=$!
mono stubs/DesktopSearch/$bin/DesktopSearch.exe 18081 "$folder" &
desktop=$!
trap 'kill $search $desktop' EXIT
mono stubs/Browser/$bin/browser.exe --register
sed -i '/<appSettings>/,/<\/appSettings>/d' $out/WebSearchAssistant.exe.config
sed -i 's#<configuration>#&\n  <appSettings>\n    <add key="WebSearchAssistant.Google.GoogleSearchService" value="http://127.0.0.1:18080/" />\n  </appSettings>#' $out/WebSearchAssistant.exe.config
sleep 2
if [ -z "$DISPLAY" ]; then
  xvfb-run -a -s "-screen 0 1280x900x24" mono $out/WebSearchAssistant.exe "${files[@]}"
else
  mono $out/WebSearchAssistant.exe "${files[@]}"
fi
