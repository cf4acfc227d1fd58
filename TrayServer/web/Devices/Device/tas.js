// Web client of the tray server: logs in (api/logging/connect), then drives the REST routes with the session.
var sessionId = null;

function api(method, path, body) {
  return fetch('/api/' + path, {
    method: method,
    headers: { 'Content-Type': 'application/json' },
    body: body === undefined ? undefined : (typeof body === 'string' ? body : JSON.stringify(body))
  }).then(function (r) {
    if (!r.ok) { return r.text().then(function (t) { throw new Error(r.status + ' ' + t); }); }
    return r.json();
  });
}

function showError(e) { document.getElementById('error').textContent = e.message; }

function login() {
  var name = sessionStorage.getItem('tasLogin');
  if (!name) { name = 'browser-' + Math.random().toString(36).slice(2); sessionStorage.setItem('tasLogin', name); }
  return api('POST', 'logging/connect', name).then(function (id) {
    sessionId = id;
    document.getElementById('session').textContent = id;
  });
}

function showDevices(devices) {
  var body = document.querySelector('#devices tbody');
  body.innerHTML = '';
  (devices || []).forEach(function (d) {
    var row = body.insertRow();
    [d.Mac, d.Ip, d.Name, d.OrderNumber].forEach(function (v) { row.insertCell().textContent = v || ''; });
  });
}

function pollScan() {
  api('POST', 'ibtp/AsyncScanProgress', { SessionId: sessionId }).then(function (p) {
    document.getElementById('progress').textContent = p.Progress + '% ' + (p.Info || '');
    if (p.Completed) { return api('POST', 'ibtp/AsyncScanResult', { SessionId: sessionId }).then(showDevices); }
    setTimeout(pollScan, 500);
  }).catch(showError);
}

document.getElementById('scan').onclick = function () {
  api('POST', 'ibtp/AsyncScanStart', { SessionId: sessionId }).then(pollScan).catch(showError);
};

login().then(function () {
  return api('GET', 'serverbase/domaininfo').then(function (info) {
    document.getElementById('domain').textContent = JSON.parse(info).domain || '';
  });
}).catch(showError);
