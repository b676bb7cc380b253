SHIM = $(CURDIR)/stubs/libptyserial.so
PORT ?= /tmp/dtu

.PHONY: build test run

$(SHIM): stubs/ptyserial.c
	gcc -shared -fPIC -o $@ $< -ldl

build:
	dotnet build src/SerialTool.csproj -c Release

test: $(SHIM)
	LD_PRELOAD=$(SHIM) xvfb-run -a dotnet test tests/SerialTool.Tests.csproj

run: $(SHIM) build
	python3 stubs/dtu.py $(PORT) & dtu=$$!; \
	echo "DTU stand-in: type $(PORT) into the port-name box"; \
	LD_PRELOAD=$(SHIM) mono src/bin/Release/net48/SerialTool.exe; \
	kill $$dtu
