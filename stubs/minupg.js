// Stand-in for the installation's update script, run by the Script Host stand-in as
// "cscript.exe minupg.js CONFIGFILE". The product's script hands the saved settings to the web map
// service; this one checks that the config file is well-formed XML with a wms-config element
// under its root, says what it checked, and exits 0, or says why not and exits 1.
var fs = require('fs');

function fail(message) {
	console.log('minupg: ' + message);
	process.exit(1);
}

var configFile = process.argv[2];
if (!configFile) fail('usage: minupg.js CONFIGFILE');
var text;
try {
	text = fs.readFileSync(configFile, 'utf8');
} catch (e) {
	fail('cannot read ' + configFile + ': ' + e.message);
}

// Drops the prolog, comments, CDATA and the doctype, then checks that the tags nest with one root.
var body = text.replace(/^\uFEFF/, '').replace(/<\?[\s\S]*?\?>|<!--[\s\S]*?-->|<!\[CDATA\[[\s\S]*?\]\]>|<!DOCTYPE[^>]*>/g, '');
var tag = /<(\/?)([A-Za-z_][\w.:-]*)((?:\s+[\w.:-]+\s*=\s*(?:"[^"<]*"|'[^'<]*'))*)\s*(\/?)>/g;
var open = [];
var roots = 0;
var wmsConfig = false;
var last = 0;
var match;
while ((match = tag.exec(body)) !== null) {
	var between = body.substring(last, match.index);
	if (between.indexOf('<') >= 0) fail(configFile + ' is not well-formed XML: stray "<" before <' + match[1] + match[2] + '>');
	if (open.length == 0 && between.trim() != '') fail(configFile + ' is not well-formed XML: text outside the root element');
	last = tag.lastIndex;
	if (match[1]) {
		if (open.pop() !== match[2]) fail(configFile + ' is not well-formed XML: unexpected </' + match[2] + '>');
		continue;
	}
	if (open.length == 0) roots++;
	if (open.length == 1 && match[2] == 'wms-config') wmsConfig = true;
	if (!match[4]) open.push(match[2]);
}
var rest = body.substring(last);
if (rest.trim() != '' || open.length > 0 || roots != 1) fail(configFile + ' is not well-formed XML: ' + (open.length > 0 ? '<' + open[open.length - 1] + '> is not closed' : 'it needs exactly one root element'));
if (!wmsConfig) fail(configFile + ' has no wms-config element under its root');
console.log('minupg: ' + configFile + ' is well-formed and holds wms-config');
process.exit(0);
