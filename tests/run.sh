#!/usr/bin/env bash
# Builds SelsaTor with the IbLink stand-in beside it and starts it as the journal system does.
[ -n "$DISPLAY" ] || exec xvfb-run -a bash "$0" "$@"
cd "$(dirname "$0")/.." || exit 1
bin=$(mktemp -d)
xml=$bin/iblink.xml
dotnet build src -o "$bin" -nologo -v q >&2 && dotnet build stubs/IbLink -o "$bin" -nologo -v q >&2 || exit 1
export LC_ALL=sv_SE.ISO-8859-1 MONO_IOMAP=all TEMP=$(mktemp -d)
pass=0 fail=0
check() { if eval "$2"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1: $out"; fi; }
run() { out=$(timeout 60 mono "$bin/SelsaTor.exe" "$@"); rc=$?; }
# Waits for a message box, titled $1 when given, and presses its OK button.
ok() { [ -z "$1" ] || timeout 60 xdotool search --sync --name "^$1\$" >/dev/null &&
	xdotool key --window "$(timeout 60 xdotool search --sync --name '^OK$' | head -1)" Return; }

run -f Åsa -l Öberg
check 'no SSN: nothing printed, written or started' '[ -z "$out" ] && [ ! -e "$xml" ]'
run --help
check '--help: nothing printed or written' '[ -z "$out" ] && [ ! -e "$xml" ]'

mv "$bin/IbLink.exe" "$bin/IbLink.off"
ok 'IBLink saknas' & run -s 191212121212
wait $!; shown=$?
check 'IbLink missing: box shown, nothing written, program ends' '[ $shown = 0 ] && [ $rc = 0 ] && [ ! -e "$xml" ]'
mv "$bin/IbLink.off" "$bin/IbLink.exe"

run -s 191212121212 -f Åsa -l Öberg -p 4711
check 'patient handed over in ISO-8859-1' '[ $rc = 0 ] && [ "$out" = "IbLink: PatID=4711 Name=Öberg FirstName=Åsa SSN=191212121212 in $TEMP" ] &&
	LC_ALL=C grep -q "$(printf "<FirstName>\305sa<")" "$xml"'
run -s 191212121212 -f 'Anna & Eva' -l '<Ek>'
check 'markup in names reaches IbLink as text' '[[ $out == *" Name=<Ek> FirstName=Anna & Eva SSN="* ]]'
run -s 191212121212 -r TRUE; removed=$out
run --SSN 191212121212 --RemoveCenturyFromSSN yes
check 'century removed only by true' '[[ $removed == *" SSN=1212121212 in "* && $out == *" SSN=191212121212 in "* ]]'

rm "$xml"; mkdir "$xml"
ok & run -s 191212121212
wait $!; shown=$?
check 'write failure: box shown, IbLink not started' '[ $shown = 0 ] && [ -z "$out" ]'

echo "$pass passed, $fail failed"
[ $fail = 0 ]
