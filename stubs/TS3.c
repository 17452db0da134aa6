/* Stand-in for the native TS3 client library, for the tests and the example: it plays no sound and
   reaches no server. It keeps one playback mode, two pretend devices and the server connections that
   the host program opens, and answers from that state. 0 is ERROR_ok, 1 an error. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_CONNECTIONS 64

static int initialized;
static uint64_t connections; /* the IDs are 1 to connections */
static float volume[MAX_CONNECTIONS + 1];
static const char *mode = "stand-in";
static const char *names[] = {"Stand-in speakers", "Stand-in headphones"}; /* the first is the default */
static const char *ids[] = {"speakers", "headphones"};

static char *copy(const char *text)
{
    return strcpy(malloc(strlen(text) + 1), text);
}

static int known(uint64_t id)
{
    return initialized && id >= 1 && id <= connections;
}

static int knownMode(const char *modeID)
{
    return initialized && (!*modeID || !strcmp(modeID, mode));
}

unsigned int ts3client_initClientLib(const void *callbacks, const void *rareCallbacks, int usedLogTypes, const char *logFileFolder, const char *resourcesFolder)
{
    if (initialized)
        return 1;
    initialized = 1;
    return 0;
}

unsigned int ts3client_destroyClientLib(void)
{
    if (!initialized)
        return 1;
    initialized = 0;
    connections = 0;
    return 0;
}

unsigned int ts3client_freeMemory(void *pointer)
{
    if (!initialized)
        return 1;
    free(pointer);
    return 0;
}

unsigned int ts3client_spawnNewServerConnectionHandler(int port, uint64_t *result)
{
    if (!initialized || connections == MAX_CONNECTIONS)
        return 1;
    *result = ++connections;
    volume[connections] = 0;
    return 0;
}

unsigned int ts3client_getServerConnectionHandlerList(uint64_t **result)
{
    if (!initialized)
        return 1;
    *result = calloc(connections + 1, sizeof(uint64_t));
    for (uint64_t i = 0; i < connections; i++)
        (*result)[i] = i + 1;
    return 0;
}

unsigned int ts3client_getDefaultPlayBackMode(char **result)
{
    if (!initialized)
        return 1;
    *result = copy(mode);
    return 0;
}

unsigned int ts3client_getDefaultPlaybackDevice(const char *modeID, char ***result)
{
    if (!knownMode(modeID))
        return 1;
    *result = malloc(2 * sizeof(char *));
    (*result)[0] = copy(names[0]);
    (*result)[1] = copy(ids[0]);
    return 0;
}

unsigned int ts3client_openPlaybackDevice(uint64_t serverConnectionHandlerID, const char *modeID, const char *playbackDevice)
{
    if (!known(serverConnectionHandlerID) || !knownMode(modeID))
        return 1;
    for (int i = 0; i < 2; i++)
        if (!strcmp(*playbackDevice ? playbackDevice : ids[0], ids[i]))
        {
            printf("Connection %llu plays on %s.\n", (unsigned long long)serverConnectionHandlerID, names[i]);
            fflush(stdout);
            return 0;
        }
    return 1;
}

unsigned int ts3client_getPlaybackConfigValueAsFloat(uint64_t serverConnectionHandlerID, const char *ident, float *result)
{
    if (!known(serverConnectionHandlerID) || strcmp(ident, "volume_modifier"))
        return 1;
    *result = volume[serverConnectionHandlerID];
    return 0;
}

unsigned int ts3client_setPlaybackConfigValue(uint64_t serverConnectionHandlerID, const char *ident, const char *value)
{
    if (!known(serverConnectionHandlerID) || strcmp(ident, "volume_modifier"))
        return 1;
    volume[serverConnectionHandlerID] = strtof(value, NULL);
    return 0;
}
