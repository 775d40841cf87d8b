#!/usr/bin/env bash
# Runs the built tool (out/) as users do, from a temporary folder of small pages, and compares
# each run's whole output with what it must be.
set -u
out=$(cd "$(dirname "$0")/../out" && pwd)
site=$(mktemp -d)
trap 'rm -rf "$site"' EXIT
cp "$out"/* "$site"/
cd "$site"
passed=0
failed=0

check()
{
    if [ "$2" == "$3" ]; then
        passed=$((passed + 1))
    else
        failed=$((failed + 1))
        printf 'FAIL %s\n--- expected\n%s\n--- got\n%s\n' "$1" "$2" "$3"
    fi
}

printf '<%%@ Page Language="C#" %%>Hello, <%%= Request.QueryString["name"] %%>!\n' > hello.aspx
printf '<%%@ Page Language="C#" %%>q=<%%= Request.QueryString["q"] %%>\n' > q.aspx
printf '<%%@ Page Language="C#" %%><%% Response.BinaryWrite(new byte[] { 0x00, 0xFF, 0x89, 0x41 }); Response.WriteFile("data.bin"); %%>' > binary.aspx
printf '\x89PNG\x00\xff\r\n' > data.bin

check "no arguments prints the usage" "Usage:  AspNetHost <aspx url> ..." "$(mono AspNetHost.exe)"

check "two pages print in order" "Hello, World!
q=two" "$(mono AspNetHost.exe 'hello.aspx?name=World' 'q.aspx?q=two')"
check "no bin left behind" "" "$(ls -d bin 2>/dev/null)"

check "bytes come out unchanged" "$(printf '\x00\xff\x89A\x89PNG\x00\xff\r\n' | od -An -tx1)" \
    "$(mono AspNetHost.exe binary.aspx | od -An -tx1)"

check "a query holding ? reaches the page whole" "q=a?b" "$(mono AspNetHost.exe 'q.aspx?q=a?b')"

mkdir other
check "a run from a folder without the tool fails" \
    "System.IO.FileNotFoundException: Could not load the file 'AspNetHost, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null'." \
    "$(cd other && mono ../AspNetHost.exe q.aspx | sed -n 1p)"
check "the failed run leaves no bin behind" "" "$(ls -d other/bin 2>/dev/null)"

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
