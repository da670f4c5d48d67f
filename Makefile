# Builds the stand-ins in stubs/ and runs the tests and the example on them.
STUBS = stubs/libDarumaFrameWork.dll.so
RUN = LD_LIBRARY_PATH=$(CURDIR)/stubs

test: $(STUBS)
	$(RUN) dotnet test tests

example: $(STUBS)
	$(RUN) dotnet run --project example -- $(ARGS)

stubs/libDarumaFrameWork.dll.so: stubs/DarumaFrameWork.c
	gcc -shared -fPIC -o $@ $<

.PHONY: test example
