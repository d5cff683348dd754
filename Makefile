# Builds the stand-ins and the program, and runs the tests under Xvfb: make test
STUBS = stubs/bin
RUNNER = $(shell dotnet nuget locals global-packages --list | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
TESTS = tests/printManagement.Tests/bin/Debug/net48/printManagement.Tests.dll

all: $(STUBS)/libkernel32.so $(STUBS)/libWtsapi32.so $(STUBS)/libwfapi.so
	dotnet build tests/printManagement.Tests

$(STUBS)/libkernel32.so: stubs/kernel32.c
	mkdir -p $(STUBS)
	gcc -shared -fPIC -O2 -Wall -o $@ $<

$(STUBS)/libWtsapi32.so: stubs/channel.c
	mkdir -p $(STUBS)
	gcc -shared -fPIC -O2 -Wall -DCHANNEL_OPEN=WTSVirtualChannelOpen -DCHANNEL_WRITE=WTSVirtualChannelWrite -DCHANNEL_DIR='"WTS_CHANNEL_DIR"' -o $@ $<

$(STUBS)/libwfapi.so: stubs/channel.c
	mkdir -p $(STUBS)
	gcc -shared -fPIC -O2 -Wall -DCHANNEL_OPEN=WFVirtualChannelOpen -DCHANNEL_WRITE=WFVirtualChannelWrite -DCHANNEL_DIR='"WF_CHANNEL_DIR"' -o $@ $<

test: all
	LD_LIBRARY_PATH=$(CURDIR)/$(STUBS) MONO_IOMAP=all xvfb-run -a mono $(RUNNER) $(TESTS) -noshadow -parallel none

.PHONY: all test
