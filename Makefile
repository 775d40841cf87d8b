all: out/AspNetHost.exe out/libkernel32.so out/AspNetHost.exe.config

out/AspNetHost.exe: src/*.cs
	mkdir -p out
	mcs -r:System.Web -out:$@ src/*.cs

out/libkernel32.so: stubs/kernel32.c
	mkdir -p out
	cc -shared -fPIC -o $@ stubs/kernel32.c

out/AspNetHost.exe.config: stubs/AspNetHost.exe.config
	mkdir -p out
	cp stubs/AspNetHost.exe.config $@

check: all
	bash tests/run.sh

.PHONY: all check
