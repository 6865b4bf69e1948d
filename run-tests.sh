#!/usr/bin/env bash
# 安装缺少的工具，编译整个解决方案，启动替身服务，在 Mono 下运行全部测试。
set -u
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v Xvfb >/dev/null || need="$need xvfb"
[ -e /usr/lib/libgdiplus.so ] || [ -e /usr/lib/x86_64-linux-gnu/libgdiplus.so.0 ] || need="$need libgdiplus"
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null || exit 1
fi
dotnet build EnterpriseSync.sln -nologo -v q -clp:ErrorsOnly || exit 1

export MONO_IOMAP=all
pids=""
cleanup() { for p in $pids; do kill "$p" 2>/dev/null; done; wait 2>/dev/null; }
trap cleanup EXIT
# 替身服务
start() { # start <端口> <命令...>
  local port=$1; shift
  "$@" > "/tmp/stub-$port.log" 2>&1 &
  pids="$pids $!"
  for i in $(seq 1 120); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && return 0; sleep 0.5; done
  echo "stand-in on port $port did not start"; cat "/tmp/stub-$port.log"; return 1
}
(cd stubs/SqlServer && npm ci --no-audit --no-fund >/dev/null) || exit 1
start 14330 node stubs/SqlServer/server.js || exit 1
start 18080 node stubs/TopGateway/server.js stubs/TopGateway/shop-data.json 18080 || exit 1
start 18081 node stubs/Order100Server/server.js stubs/Order100Server/data.json || exit 1
# 窗体测试需要显示
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 &
  pids="$pids $!"
  export DISPLAY=:99
fi

runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
dlls=$(ls tests/*/bin/Debug/net48/*.Tests.dll)
mono "$runner" $dlls -noshadow -parallel none -xml /tmp/xunit-results.xml
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as E
r = E.parse('/tmp/xunit-results.xml').getroot()
p = sum(int(a.get('passed', 0)) for a in r.iter('assembly'))
f = sum(int(a.get('failed', 0)) + int(a.get('errors', 0) or 0) for a in r.iter('assembly'))
s = sum(int(a.get('skipped', 0)) for a in r.iter('assembly'))
print(f"{p} passed, {f} failed, {s} skipped")
PY
exit $rc
