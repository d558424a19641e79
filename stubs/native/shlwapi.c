/* Stand-in for shlwapi.dll's PathGetCharType: classifies one character of a path.
   Flags: 0 invalid, 1 long-name character, 2 short-name character, 4 wildcard, 8 separator. */
#include <string.h>

#define GCT_INVALID   0x0
#define GCT_LFNCHAR   0x1
#define GCT_SHORTCHAR 0x2
#define GCT_WILD      0x4
#define GCT_SEPARATOR 0x8

unsigned int PathGetCharType(unsigned char ch)
{
	if (ch == '*' || ch == '?')
		return GCT_WILD;
	if (ch == '\\' || ch == '/' || ch == ':')
		return GCT_SEPARATOR;
	if (ch < 0x20 || strchr("\"<>|", ch))
		return GCT_INVALID;
	/* Characters allowed in long names but not in 8.3 short names. */
	if (ch == ' ' || strchr(";,+=[].", ch))
		return GCT_LFNCHAR;
	return GCT_LFNCHAR | GCT_SHORTCHAR;
}
