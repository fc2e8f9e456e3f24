# make test: builds the User32 stand-in, the program with the Xceed stand-in, and the tests, then
# runs the tests under Mono. WinForms needs a display: DISPLAY set, or run it under xvfb-run.
OUT = tests/bin/Debug/net48

test: build
	cd $(OUT) && mono xunit.console.exe MSMTray.Tests.dll -noshadow -parallel none

build:
	dotnet build tests/MSMTray.Tests.csproj
	gcc -shared -fPIC -Wall -o $(OUT)/libUser32.so stubs/user32/user32.c

.PHONY: test build
