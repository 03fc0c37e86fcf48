/* Stand-in for Windows Installer's msi.dll: answers from the table of installed products in $MSI_PRODUCTS or products.txt. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char line[65536];

static char *Value(const char *name, const char *wanted, size_t *len)
{
    char key[256];
    int n = snprintf(key, sizeof key, "\t%s=", name);
    for (char *p = strstr(line, key); p; p = strstr(p + 1, key))
    {
        *len = strcspn(p + n, "\t");
        if (!wanted || (strlen(wanted) == *len && !strncmp(p + n, wanted, *len)))
            return p + n;
    }
    return NULL;
}

static int Find(int index, const char *code, const char *component)
{
    const char *path = getenv("MSI_PRODUCTS");
    FILE *file = fopen(path ? path : "products.txt", "r");
    int found = 0;
    if (!file)
        return 0;
    while (!found && fgets(line, sizeof line, file))
    {
        line[strcspn(line, "\r\n")] = 0;
        size_t n = strcspn(line, "\t"), len;
        if (n > 0)
            found = code ? strlen(code) == n && !strncmp(line, code, n)
                : component ? Value("Component", component, &len) != NULL : index-- == 0;
    }
    fclose(file);
    return found;
}

static unsigned CopyCode(char *buf)
{
    snprintf(buf, 39, "%.*s", (int)strcspn(line, "\t"), line);
    return 0;
}

unsigned MsiEnumProducts(int index, char *buf)
{
    return Find(index, NULL, NULL) ? CopyCode(buf) : 259;
}

unsigned MsiGetProductInfo(const char *product, const char *property, char *buf, int *len)
{
    size_t n;
    char *value;
    if (!Find(-1, product, NULL))
        return 1605;
    if (!(value = Value(property, NULL, &n)))
        return 1608;
    if ((int)n >= *len)
    {
        *len = (int)n;
        return 234;
    }
    memcpy(buf, value, n);
    buf[n] = 0;
    *len = (int)n;
    return 0;
}

unsigned MsiGetProductCode(const char *component, char *buf)
{
    return Find(-1, NULL, component) ? CopyCode(buf) : 1607;
}
