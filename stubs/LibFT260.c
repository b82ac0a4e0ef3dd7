/*
 * Stand-in for FTDI's LibFT260.dll, the driver of the FT260 USB-to-I2C/GPIO bridge.
 * It is not the real driver: it simulates one Sensor Xplorer board so that the library's code
 * can run on a machine without the board. It exports only the functions that the library
 * calls, with the signatures declared in src/CalsaZa/FT260_Dll_Functions.cs.
 *
 * The board: two HID interfaces (0 for I2C, 1 for UART); on the I2C bus an MCP3421 ADC at
 * 0x68 and a 256-byte 24C02 EEPROM at 0x50; 14 GPIO pins addressed by their FT260_GPIO masks.
 * What reaches the board from outside is read from the environment at each call:
 *   FT260_STANDIN_BOARDS  0 unplugs the board (default 1)
 *   FT260_STANDIN_ADC_MV  the MCP3421's input in millivolts (default 0)
 *   FT260_STANDIN_INPUTS  outside levels of the input pins as an FT260_GPIO mask (default 0)
 */
#include <stdint.h>
#include <stdlib.h>

/* FT260_STATUS codes, in the order of the C# enum */
enum { FT260_OK = 0, FT260_INVALID_HANDLE = 1, FT260_DEVICE_NOT_FOUND = 2, FT260_INCORRECT_INTERFACE = 6,
       FT260_GPIO_WRONG_DIRECTION = 15 };

/* I2C controller status bits */
enum { I2C_ERROR = 0x02, I2C_ADDRESS_NACK = 0x04, I2C_CONTROLLER_IDLE = 0x20 };

enum { MCP3421_ADDRESS = 0x68, EEPROM_ADDRESS = 0x50, I2C_FLAG_START = 0x02, PIN_MASK = 0x3FFF };

typedef struct { uint16_t value, dir, gpioN_value, gpioN_dir; } FT260_GPIO_Report;

typedef struct { int open; } Interface;

static Interface interfaces[2];
static const char *paths[2] = {
    "\\\\?\\hid#vid_0403&pid_6030&mi_00#7&1a2b3c4d&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
    "\\\\?\\hid#vid_0403&pid_6030&mi_01#7&1a2b3c4d&0&0001#{4d1e55b2-f16f-11cf-88cb-001111000030}" };

static uint8_t i2c_status = I2C_CONTROLLER_IDLE;
static uint8_t adc_config = 0x90;
static uint8_t eeprom[256] = { [0 ... 255] = 0xFF };
static uint8_t eeprom_pointer;
static uint16_t pin_dir, pin_latch;

static long environment_value(const char *name, long fallback)
{
    const char *text = getenv(name);
    return text && *text ? strtol(text, NULL, 0) : fallback;
}

static int board_plugged(void)
{
    return environment_value("FT260_STANDIN_BOARDS", 1) != 0;
}

/* The interface behind a handle, or NULL when the handle is not open (or the board is gone). */
static Interface *open_interface(void *handle)
{
    for (int i = 0; i < 2; i++)
        if (handle == &interfaces[i] && interfaces[i].open && board_plugged())
            return &interfaces[i];
    return NULL;
}

static int i2c_check(void *handle)
{
    Interface *itf = open_interface(handle);
    if (!itf)
        return FT260_INVALID_HANDLE;
    return itf == &interfaces[0] ? FT260_OK : FT260_INCORRECT_INTERFACE;
}

static int open_index(unsigned index, void **handle)
{
    if (!board_plugged() || index > 1)
        return FT260_DEVICE_NOT_FOUND;
    interfaces[index].open = 1;
    *handle = &interfaces[index];
    return FT260_OK;
}

int FT260_CreateDeviceList(int *count)
{
    *count = board_plugged() ? 2 : 0;
    return FT260_OK;
}

int FT260_GetDevicePath(uint16_t *buffer, unsigned length, unsigned index)
{
    if (!board_plugged() || index > 1)
        return FT260_DEVICE_NOT_FOUND;
    unsigned i = 0;
    for (; paths[index][i] && i + 1 < length; i++)
        buffer[i] = (uint16_t)paths[index][i];
    buffer[i] = 0;
    return FT260_OK;
}

int FT260_OpenByVidPid(uint16_t vid, uint16_t pid, unsigned index, void **handle)
{
    if (vid != 0x0403 || pid != 0x6030)
        return FT260_DEVICE_NOT_FOUND;
    return open_index(index, handle);
}

/* The caller's UTF-16 path carries no terminator, so it is compared up to the known paths' length. */
int FT260_OpenByDevicePath(const uint16_t *path, void **handle)
{
    for (unsigned index = 0; index < 2; index++)
    {
        unsigned i = 0;
        while (paths[index][i] && path[i] == (uint16_t)paths[index][i])
            i++;
        if (!paths[index][i])
            return open_index(index, handle);
    }
    return FT260_DEVICE_NOT_FOUND;
}

int FT260_Close(void *handle)
{
    Interface *itf = open_interface(handle);
    if (!itf)
        return FT260_INVALID_HANDLE;
    itf->open = 0;
    return FT260_OK;
}

int FT260_GetLibVersion(int *version)
{
    *version = 0x01010600;
    return FT260_OK;
}

int FT260_GetChipVersion(void *handle, int *version)
{
    if (!open_interface(handle))
        return FT260_INVALID_HANDLE;
    *version = 0x02600200;
    return FT260_OK;
}

int FT260_I2CMaster_Init(void *handle, unsigned kbps)
{
    (void)kbps;
    return i2c_check(handle);
}

/* The MCP3421's conversion of its input at the resolution and gain that its configuration selects. */
static long adc_code(int *bits)
{
    *bits = 12 + 2 * ((adc_config >> 2) & 0x03);
    long gain = 1L << (adc_config & 0x03);
    long code = environment_value("FT260_STANDIN_ADC_MV", 0) * gain * (1L << *bits) / 4096;
    long limit = 1L << (*bits - 1);
    return code >= limit ? limit - 1 : code < -limit ? -limit : code;
}

/* Only the MCP3421 and the EEPROM answer; at any other address nothing moves, and the status
   keeps the error and address-not-acknowledged bits. */
static int start_transfer(void *handle, uint8_t address, unsigned *moved, int *answered)
{
    int status = i2c_check(handle);
    if (status != FT260_OK)
        return status;
    *moved = 0;
    *answered = address == MCP3421_ADDRESS || address == EEPROM_ADDRESS;
    i2c_status = *answered ? I2C_CONTROLLER_IDLE : I2C_CONTROLLER_IDLE | I2C_ERROR | I2C_ADDRESS_NACK;
    return FT260_OK;
}

int FT260_I2CMaster_Write(void *handle, uint8_t address, int flag, const uint8_t *buffer, unsigned length, unsigned *written)
{
    int answered;
    int status = start_transfer(handle, address, written, &answered);
    if (status != FT260_OK || !answered)
        return status;
    for (unsigned i = 0; i < length; i++)
    {
        if (address == MCP3421_ADDRESS)
            adc_config = buffer[i];
        else if (i == 0 && (flag & I2C_FLAG_START))
            eeprom_pointer = buffer[i];
        else
            eeprom[eeprom_pointer++] = buffer[i];
    }
    *written = length;
    return FT260_OK;
}

/* The C# declarations also call this with six arguments; wait_timer is then undefined and unused. */
int FT260_I2CMaster_Read(void *handle, uint8_t address, int flag, uint8_t *buffer, unsigned length, unsigned *returned, unsigned wait_timer)
{
    (void)flag;
    (void)wait_timer;
    int answered;
    int status = start_transfer(handle, address, returned, &answered);
    if (status != FT260_OK || !answered)
        return status;
    int bits;
    long code = adc_code(&bits);
    int data_bytes = bits == 18 ? 3 : 2;
    for (unsigned i = 0; i < length; i++)
    {
        if (address == EEPROM_ADDRESS)
            buffer[i] = eeprom[eeprom_pointer++];
        else if (i < (unsigned)data_bytes)
            buffer[i] = (uint8_t)(code >> (8 * (data_bytes - 1 - i)));
        else
            buffer[i] = adc_config & 0x7F;
    }
    *returned = length;
    return FT260_OK;
}

int FT260_I2CMaster_GetStatus(void *handle, uint8_t *status)
{
    int result = i2c_check(handle);
    if (result == FT260_OK)
        *status = i2c_status;
    return result;
}

int FT260_I2CMaster_Reset(void *handle)
{
    int result = i2c_check(handle);
    if (result == FT260_OK)
        i2c_status = I2C_CONTROLLER_IDLE;
    return result;
}

/* Outputs read back their latch, inputs the outside level. */
static uint16_t pin_levels(void)
{
    uint16_t inputs = (uint16_t)environment_value("FT260_STANDIN_INPUTS", 0);
    return (uint16_t)(((pin_latch & pin_dir) | (inputs & ~pin_dir)) & PIN_MASK);
}

int FT260_GPIO_SetDir(void *handle, uint16_t pins, uint8_t dir)
{
    if (!open_interface(handle))
        return FT260_INVALID_HANDLE;
    pin_dir = dir ? (pin_dir | pins) : (pin_dir & ~pins);
    return FT260_OK;
}

int FT260_GPIO_Write(void *handle, uint16_t pins, uint8_t value)
{
    if (!open_interface(handle))
        return FT260_INVALID_HANDLE;
    if ((pins & pin_dir) != pins)
        return FT260_GPIO_WRONG_DIRECTION;
    pin_latch = value ? (pin_latch | pins) : (pin_latch & ~pins);
    return FT260_OK;
}

int FT260_GPIO_Read(void *handle, uint16_t pins, uint8_t *value)
{
    if (!open_interface(handle))
        return FT260_INVALID_HANDLE;
    *value = (pin_levels() & pins) ? 1 : 0;
    return FT260_OK;
}

/* The report holds GPIO 0 to 5 in value and dir, and GPIO A to H (mask bits 6 to 13) in gpioN_value and gpioN_dir. */
int FT260_GPIO_Set(void *handle, FT260_GPIO_Report report)
{
    if (!open_interface(handle))
        return FT260_INVALID_HANDLE;
    pin_dir = (uint16_t)((report.dir & 0x3F) | ((report.gpioN_dir & 0xFF) << 6));
    pin_latch = (uint16_t)((report.value & 0x3F) | ((report.gpioN_value & 0xFF) << 6));
    return FT260_OK;
}

int FT260_GPIO_Get(void *handle, FT260_GPIO_Report *report)
{
    if (!open_interface(handle))
        return FT260_INVALID_HANDLE;
    uint16_t levels = pin_levels();
    report->value = levels & 0x3F;
    report->dir = pin_dir & 0x3F;
    report->gpioN_value = levels >> 6;
    report->gpioN_dir = pin_dir >> 6;
    return FT260_OK;
}

/* The pin-function selections and the wake-up interrupt are taken on an open handle. */
static int taken(void *handle)
{
    return open_interface(handle) ? FT260_OK : FT260_INVALID_HANDLE;
}

int FT260_SelectGpio2Function(void *handle, int function) { (void)function; return taken(handle); }
int FT260_SelectGpioAFunction(void *handle, int function) { (void)function; return taken(handle); }
int FT260_SelectGpioGFunction(void *handle, int function) { (void)function; return taken(handle); }
int FT260_SetWakeupInterrupt(void *handle, int enable) { (void)enable; return taken(handle); }
